// Stand-in for DOTween (DG.Tweening): the scripts import the namespace but call nothing from it.
namespace DG.Tweening
{
    public static class DOTween { }
}
