/*
 * Shows a world's star total as a bar and a count out of 30, and passes the whole-number count to
 * each BoxStartControl with the mode and world.
 */
using UnityEngine;
using UnityEngine.UI;
public class StartUiControl : MonoBehaviour
{
        public Slider bar;
	int countStart;
	string modemap;
	public BoxStartControl[] boxStar;
	public Text t;
	
	public void Change(string mode,int indexm,float count)
	{
		
		bar.value = count / 30;
		t.text = count+"/30";
		for(int i=0;i<boxStar.Length;i++){
			boxStar[i].ChangeMap(mode,indexm,(int)count);
		}
	}

	
}
