/*
 * Spawns pooled enemies wave by wave and decides when a wave or the whole map is won or lost. In
 * normal modes, Update starts the current wave once this object's x reaches MinPosCam, launching
 * spawner coroutines for normal, hard and god lists that share live counters and throttle each
 * other. CheckEnemy receives deaths, advances the mission count, then moves to the next wave or
 * declares a win. Tower mode runs parallel mini waves and advances when totalEnemy reaches zero. A
 * self-restarting CountDownTimme coroutine calls PlayerControl.DieCall when time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using System;

[Serializable]
public class Wave
{
    public bool expand;
    /// <summary>
    /// Kills needed to finish the wave. A typeMission of 1000 counts any counted kill; other values
    /// count only kills whose id equals it.
    /// </summary>
    public int countMission;
    public int typeMission;
    /// <summary>
    /// The wave starts when this object's x reaches MinPosCam; both values also become the camera's
    /// bounds.
    /// </summary>
    public float MinPosCam;
    public float MaxPosCam;
    /// <summary>
    /// Seconds each spawner waits before its first spawn; TimeRateEnemy is the gap between spawn
    /// attempts, including attempts held back by a live cap.
    /// </summary>
    public float delayTime;
    public float TimeRateEnemy;
    /// <summary>
    /// Comma-separated pool names for the normal, hard and god spawners. The split is on commas
    /// only, so spaces stay part of a name, and an empty string starts no spawner for that list.
    /// </summary>
    public string ListE;
    public string ListEH;
    public string ListEG;
    /// <summary>
    /// Read by tower mode, where each entry runs as its own parallel mini wave.
    /// </summary>
    public ListEnemyInWave[] listEnemyInWaves;

}


[Serializable]
public class ListEnemyInWave
{
    /// <summary>
    /// Seconds after the tower wave's delay before this group starts; timeRateSpawn is the gap
    /// between its spawns.
    /// </summary>
    public float startTimeDelay;
    public float timeRateSpawn;
    public string ListE;
}


[Serializable]
public class MiniWave
{
    public bool expand;
    public float delayTime;
}


[Serializable]
public class Slot
{
    public bool expand;
    public int IDEnemy;
    public int CountE;
    public int level;
    public float PosX;
    public float XRange;
    public float TimeRate;
}

public class WaveManager : MonoBehaviour
{
    public static WaveManager Instance;
    public List<Wave> listWave = new List<Wave>(1);
    public List<EnemyBase> ListEBase;
    public bool isCreate;
    /// <summary>
    /// Index into listWave for the wave in play.
    /// </summary>
    int currentWave = 0;
    /// <summary>
    /// Live counts per enemy tier in normal modes, raised at spawn and lowered by CheckEnemy for
    /// typeEnemy 1, 2 and 4.
    /// </summary>
    public int currentNorEnemy = 0;
    public int currentHardEnemy = 0;
    public int currentGodEnemy = 0;
    public int countMission = 0;
    /// <summary>
    /// In tower mode, currentEnemy is the live count (capped at 40) and totalEnemy is the number of
    /// the current wave's enemies not yet killed.
    /// </summary>
    public int currentEnemy;
    public int totalEnemy;
    public int totalKill;
    public int timeCountDown;
    public int level;
    /// <summary>
    /// ccEN and ccEH count normal and hard spawns so far in the wave, while OcEN and OcEH hold the
    /// sizes of those lists. The hard and god spawners compare them to know when the lower tiers
    /// are done.
    /// </summary>
    public int ccEN, ccEH,OcEN, OcEH;
    public ListRewardedower rewaredTowers;
    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        totalKill = 0;
        ListEBase = new List<EnemyBase>();
        InitUIPlayerControl.Instance.ChangeTitleMap(WaveInfo.Instace.mapName);
        Application.targetFrameRate = 60;
        if(PlayerControl.Instance != null && GameStatesControl.Instance.gameType != GameStatesControl.GameType.tutorial && GameStatesControl.Instance.gameType != GameStatesControl.GameType.trymode && GameStatesControl.Instance.gameType != GameStatesControl.GameType.tower)
        {
            // Normal modes get 180 seconds plus the player's TimeBonus; tutorial, try and tower
            // modes, or a missing player, start at 180.
            ChangeTime(180+ PlayerControl.Instance.rtValue.TimeBonus);
        }
        else
        {
            ChangeTime(180);
        }
        currentNorEnemy = 0;
        currentHardEnemy = 0;
        currentGodEnemy = 0;
        ccEH = 0;
        ccEN = 0;
        OcEH = 0;
        OcEN = 0;
        // Try mode spawns immediately and tower mode starts its first wave here; other modes wait
        // for Update or CreateMap.
        if(GameStatesControl.Instance.gameType == GameStatesControl.GameType.trymode)
        {
            CreateTry();
        }
        else if(GameStatesControl.Instance.gameType == GameStatesControl.GameType.tower)
        {
            StartCoroutine(CreateWaveTower(listWave[currentWave]));
            if(PlayerControl.Instance!=null)
            {
                // timeCountDown is still 180 here, so tower mode gets 180 plus the bonus. The
                // countdown started inside CreateWaveTower waits a second before its first tick,
                // so this value is in place before it decrements.
                ChangeTime(timeCountDown + PlayerControl.Instance.rtValue.TimeBonus);
            }
            else
            {
                ChangeTime(timeCountDown);
            }
        }
    }

    void Update()
    {
        // Tower waves are driven by kills, not by position.
        if(GameStatesControl.Instance.gameType !=GameStatesControl.GameType.tower)
        {
            if (!isCreate)
            {
                // Update never starts a wave in tutorial or try mode; those rely on CreateMap and
                // CreateTry.
                if (transform.position.x >= listWave[currentWave].MinPosCam && GameStatesControl.Instance.gameType != GameStatesControl.GameType.tutorial && GameStatesControl.Instance.gameType != GameStatesControl.GameType.trymode)
                {
                    GameManager.Instance.go.SetActive(false);
                    // isCreate blocks re-entry until CheckEnemy clears it after the wave's mission
                    // is complete.
                    isCreate = true;
                    countMission = 0;
                    currentNorEnemy = 0;
                    currentHardEnemy = 0;
                    currentGodEnemy = 0;
                    CameraControl.Instance.MaxX = listWave[currentWave].MaxPosCam;
                    CameraControl.Instance.minX = listWave[currentWave].MinPosCam;
                    if (listWave[currentWave].ListE != string.Empty)
                    {
                        StartCoroutine(CreateWaveNor(listWave[currentWave]));
                    }
                    if (listWave[currentWave].ListEH != string.Empty)
                    {
                        StartCoroutine(CreateWaveH(listWave[currentWave]));
                    }
                    if (listWave[currentWave].ListEG != string.Empty)
                    {
                        StartCoroutine(CreateWaveG(listWave[currentWave]));
                    }
                    InitUIPlayerControl.Instance.ChangeStageText(currentWave + 1, listWave.Count);
                    // Stopping by name before starting keeps a single countdown chain; the string
                    // form of StopCoroutine only stops coroutines started with the same string.
                    StopCoroutine("CountDownTimme");
                    StartCoroutine("CountDownTimme");
                    InitUIPlayerControl.Instance.ChangeMissionText(listWave[currentWave].typeMission, 0, listWave[currentWave].countMission);
                }
            }
        }

    }

    /// <summary>
    /// Starts the current wave at once, as Update does, without waiting for position; the countdown
    /// runs only outside tutorial and try modes.
    /// </summary>
    public void CreateMap()
    {
        GameManager.Instance.go.SetActive(false);
        isCreate = true;
        countMission = 0;
        currentNorEnemy = 0;
        currentHardEnemy = 0;
        currentGodEnemy = 0;
        CameraControl.Instance.MaxX = listWave[currentWave].MaxPosCam;
        CameraControl.Instance.minX = listWave[currentWave].MinPosCam;
        if (listWave[currentWave].ListE != string.Empty)
        {
            StartCoroutine(CreateWaveNor(listWave[currentWave]));
        }
        if (listWave[currentWave].ListEH != string.Empty)
        {
            StartCoroutine(CreateWaveH(listWave[currentWave]));
        }
        if (listWave[currentWave].ListEG != string.Empty)
        {
            StartCoroutine(CreateWaveG(listWave[currentWave]));
        }
        InitUIPlayerControl.Instance.ChangeStageText(currentWave + 1, listWave.Count);
        if (GameStatesControl.Instance.gameType != GameStatesControl.GameType.tutorial && GameStatesControl.Instance.gameType != GameStatesControl.GameType.trymode)
        {
            StopCoroutine("CountDownTimme");
            StartCoroutine("CountDownTimme");
        }
        InitUIPlayerControl.Instance.ChangeMissionText(listWave[currentWave].typeMission, 0, listWave[currentWave].countMission);
    }

    /// <summary>
    /// Spawns the current wave without touching the timer or the stage and mission texts.
    /// CheckEnemyTry calls it again, which respawns the same wave.
    /// </summary>
    void CreateTry()
    {
        GameManager.Instance.go.SetActive(false);
        isCreate = true;
        countMission = 0;
        currentNorEnemy = 0;
        currentHardEnemy = 0;
        currentGodEnemy = 0;
        CameraControl.Instance.MaxX = listWave[currentWave].MaxPosCam;
        CameraControl.Instance.minX = listWave[currentWave].MinPosCam;

        if (listWave[currentWave].ListE != string.Empty)
        {
            StartCoroutine(CreateWaveNor(listWave[currentWave]));
        }
        if (listWave[currentWave].ListEH != string.Empty)
        {
            StartCoroutine(CreateWaveH(listWave[currentWave]));
        }
        if (listWave[currentWave].ListEG != string.Empty)
        {
            StartCoroutine(CreateWaveG(listWave[currentWave]));
        }
    }

    public void ChangeTime(int value)
    {
        timeCountDown = value;
    }

    public void StartCountDown()
    {
        StartCoroutine("CountDownTimme");
    }

    /// <summary>
    /// Each link waits one second, decrements, updates the time text and starts the next link by
    /// name, so StopCoroutine("CountDownTimme") can break the chain. Starting from 3, the text
    /// shows 2, 1, 0, and DieCall(2) fires about three seconds later.
    /// </summary>
    IEnumerator CountDownTimme()
    {
        yield return new WaitForSeconds(1);
        timeCountDown--;
        InitUIPlayerControl.Instance.ChangeTextTime(timeCountDown);
        if (timeCountDown > 0)
        {
            StartCoroutine("CountDownTimme");
        }
        else
        {
            PlayerControl.Instance.DieCall(2);
        }
    }

    IEnumerator CreateWaveNor(Wave w)
    {
        yield return new WaitForSeconds(w.delayTime);
        ccEN = 0;
        string[] listE = w.ListE.Split(',');
        OcEN = listE.Length;
        for (int i = 0; i < listE.Length; i++)
        {
            // At most five normal enemies live at once, since counts 0 to 4 may spawn. When the
            // cap is reached, i-- retries the same name after the next TimeRateEnemy wait instead
            // of skipping it.
            if(currentNorEnemy<=4)
            {
                Transform t = PoolManager.Pools["enemy"].Spawn(listE[i]);
                // The spawn x is random between one unit past a screen width inside each camera
                // bound: minX 0, MaxX 30 and ScreenWidth 8 give 9 to 21.
                t.GetComponent<EnemyBase>().Init(UnityEngine.Random.Range(CameraControl.Instance.minX + GameManager.Instance.ScreenWidth + 1, CameraControl.Instance.MaxX - GameManager.Instance.ScreenWidth-1), level);
                ListEBase.Add(t.GetComponent<EnemyBase>());
                // ccEN reaching OcEN tells the hard and god spawners that every normal enemy has
                // appeared.
                currentNorEnemy++;
                ccEN++;
            }
            else
            {
                i--;
            }
            yield return new WaitForSeconds(w.TimeRateEnemy);
        }
    }
    IEnumerator CreateWaveTower(Wave w)
    {
        // Runs synchronously up to its first yield, so the countdown, banner and camera bounds are
        // set as soon as it starts.
        StartCoroutine("CountDownTimme");
        InitUIPlayerControl.Instance.StartTower.text= $"Wave {currentWave + 1}";
        InitUIPlayerControl.Instance.ChangeStageText(currentWave + 1, listWave.Count);
        InitUIPlayerControl.Instance.StartTower.gameObject.SetActive(true);
        // totalEnemy is reset before the mini waves add their sizes.
        totalEnemy = 0;
        CameraControl.Instance.minX = listWave[currentWave].MinPosCam;
        CameraControl.Instance.MaxX = listWave[currentWave].MaxPosCam;
        yield return new WaitForSeconds(w.delayTime);
        for (int i=0;i< w.listEnemyInWaves.Length;i++)
        {
            // Mini waves run in parallel. Each adds its full size to totalEnemy before its first
            // yield, so the total is complete as soon as this loop ends.
            StartCoroutine(CreateMiniWaveTower(w.listEnemyInWaves[i]));
        }
    }
    IEnumerator CreateMiniWaveTower(ListEnemyInWave listE)
    {
        string[] names = listE.ListE.Split(',');
        totalEnemy += names.Length;
        yield return new WaitForSeconds(listE.startTimeDelay);
        for (int i = 0; i < names.Length; i++)
        {
            // Live enemies are capped at 40; a blocked name is retried after timeRateSpawn.
            if (currentEnemy < 40)
            {
                Transform t = PoolManager.Pools["enemy"].Spawn(names[i]);
                t.GetComponent<EnemyBase>().Init(UnityEngine.Random.Range(CameraControl.Instance.minX + GameManager.Instance.ScreenWidth + 1, CameraControl.Instance.MaxX - GameManager.Instance.ScreenWidth - 1), level);
                ListEBase.Add(t.GetComponent<EnemyBase>());
                currentEnemy++;
            }
            else
            {
                i--;
            }
            yield return new WaitForSeconds(listE.timeRateSpawn); ;
        }
    }

    IEnumerator CreateWaveH(Wave w)
    {
        yield return new WaitForSeconds(w.delayTime);
        string[] listEH = w.ListEH.Split(',');
        ccEH = 0;
        OcEH = listEH.Length;
        for (int i = 0; i < listEH.Length; i++)
        {
            // && binds tighter than ||. Spawning proceeds while at most two hard enemies live, or,
            // once every normal enemy has spawned, while at most six enemies of all tiers live.
            if (currentHardEnemy <= 2 || (ccEN ==OcEN) && (currentHardEnemy+currentGodEnemy+currentNorEnemy<=6))
            {
                Transform t = PoolManager.Pools["enemy"].Spawn(listEH[i]);
                t.GetComponent<EnemyBase>().Init(UnityEngine.Random.Range(CameraControl.Instance.minX+GameManager.Instance.ScreenWidth + 1, CameraControl.Instance.MaxX - GameManager.Instance.ScreenWidth - 1), level);
                ListEBase.Add(t.GetComponent<EnemyBase>());
                currentHardEnemy++;
                ccEH++;
            }
            else
            {
                i--;
            }
            yield return new WaitForSeconds(w.TimeRateEnemy); ;
        }
    }
    IEnumerator CreateWaveG(Wave w)
    {
        yield return new WaitForSeconds(w.delayTime);
        string[] listEG = w.ListEG.Split(',');
        for (int i = 0; i < listEG.Length; i++)
        {
            // Spawning proceeds while at most one god enemy lives, or, after all normal and hard
            // enemies have spawned, while at most three of any tier live.
            if (currentGodEnemy <= 1 || (ccEN == OcEN) && (ccEH == OcEH) && (currentHardEnemy + currentGodEnemy + currentNorEnemy <=3))
            {
                Transform t = PoolManager.Pools["enemy"].Spawn(listEG[i]);
                t.GetComponent<EnemyBase>().Init(UnityEngine.Random.Range(CameraControl.Instance.minX + GameManager.Instance.ScreenWidth + 1, CameraControl.Instance.MaxX - GameManager.Instance.ScreenWidth - 1), level);
                ListEBase.Add(t.GetComponent<EnemyBase>());
                currentGodEnemy++;
            }
            else
            {
                i--;
            }
            yield return new WaitForSeconds(w.TimeRateEnemy); ;
        }
    }

    /// <summary>
    /// Called per enemy death. b is removed from ListEBase on every call, but counters and missions
    /// change only when isCheck is true.
    /// </summary>
    public void CheckEnemy(int id, bool isCheck, EnemyBase b, int typeEnemy = 0)
    {
        ListEBase.Remove(b);
        if(isCheck==true)
        {
            if (GameStatesControl.Instance.gameType == GameStatesControl.GameType.tower)
            {
                // Each tower kill lowers the remaining and live counts and raises the kill total
                // shown as the mission text.
                totalEnemy--;
                totalKill++;
                currentEnemy--;
                InitUIPlayerControl.Instance.ChangeTextMission(totalKill);
                if (totalEnemy == 0)
                {
                    //win
                    if (currentWave == listWave.Count - 1)
                    {
                        GameStatesControl.Instance.gameState = GameStatesControl.GameState.win;
                        CameraControl.Instance.cameraState = CameraControl.CameraState.move;
                        // A win slows time to 0.2 and stops every coroutine, including the
                        // countdown and any spawner.
                        Time.timeScale = 0.2f;
                        StopAllCoroutines();
                    }
                    else
                    {
                        currentWave++;
                        CameraControl.Instance.cameraState = CameraControl.CameraState.move;
                        StopAllCoroutines();
                        // StopAllCoroutines also stops the countdown. CreateWaveTower restarts it
                        // without resetting timeCountDown, so the time left carries over.
                        StartCoroutine(CreateWaveTower(listWave[currentWave]));
                    }
                }
            }
            else
            {
                // typeEnemy values other than 1, 2 and 4 change no live count.
                if (typeEnemy == 1)
                {
                    currentNorEnemy--;
                }
                else if (typeEnemy == 2)
                {
                    currentHardEnemy--;
                }
                else if (typeEnemy == 4)
                {
                    currentGodEnemy--;
                }


                if (listWave[currentWave].typeMission == 1000)
                {
                    countMission++;
                    InitUIPlayerControl.Instance.ChangeMissionText(listWave[currentWave].typeMission,countMission, listWave[currentWave].countMission);
                    if (countMission == listWave[currentWave].countMission)
                    {
                        // Remaining enemies are killed from the end backwards, so RemoveAt never
                        // shifts an entry not yet visited.
                        if(ListEBase.Count>0)
                        {
                            for(int i=ListEBase.Count-1;i>=0;i--)
                            {
                                ListEBase[i].DieCall();
                                ListEBase.RemoveAt(i);
                            }
                        }
                        if (currentWave == listWave.Count - 1)
                        {
                            //win
                            GameStatesControl.Instance.gameState = GameStatesControl.GameState.win;
                            CameraControl.Instance.cameraState = CameraControl.CameraState.move;
                            Time.timeScale = 0.2f;
                            StopAllCoroutines();

                        }
                        else
                        {
                            // For the next wave, clearing isCreate lets Update start it once this
                            // object reaches the new MinPosCam. MaxX is widened now, while minX
                            // waits for that start. The countdown restarts without resetting
                            // timeCountDown.
                            GameManager.Instance.go.SetActive(true);
                            currentWave++;
                            CameraControl.Instance.cameraState = CameraControl.CameraState.move;
                            countMission = 0;
                            CameraControl.Instance.MaxX = listWave[currentWave].MaxPosCam;
                            isCreate = false;
                            StopAllCoroutines();
                            StartCoroutine("CountDownTimme");
                        }
                    }
                }
                else
                {
                    // Only kills whose id equals typeMission count toward the mission.
                    if (id == listWave[currentWave].typeMission)
                    {
                        countMission++;
                        InitUIPlayerControl.Instance.ChangeMissionText(listWave[currentWave].typeMission, countMission, listWave[currentWave].countMission);
                        if (countMission == listWave[currentWave].countMission)
                        {
                            if (ListEBase.Count > 0)
                            {
                                for (int i = ListEBase.Count - 1; i >= 0; i--)
                                {
                                    ListEBase[i].DieCall();
                                    ListEBase.RemoveAt(i);
                                }
                            }
                            if (currentWave == listWave.Count - 1)
                            {
                                //win
                                Time.timeScale = 0.2f;
                                GameStatesControl.Instance.gameState = GameStatesControl.GameState.win;
                                CameraControl.Instance.cameraState = CameraControl.CameraState.move;
                                StopAllCoroutines();
                            }
                            else
                            {
                                currentWave++;
                                CameraControl.Instance.cameraState = CameraControl.CameraState.move;
                                GameManager.Instance.go.SetActive(true);
                                countMission = 0;
                                CameraControl.Instance.MaxX = listWave[currentWave].MaxPosCam;
                                isCreate = false;
                                StopAllCoroutines();
                                StartCoroutine("CountDownTimme");
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// While currentWave is 0 or 1, each call advances the wave and runs the matching
    /// TutorialControl step; from wave 2 onward it only counts kills and adjusts live counts.
    /// </summary>
    public void CheckEnemyTuTorial(int typeEnemy =0)
    {
        countMission++;
        if (typeEnemy == 1)
        {
            currentNorEnemy--;
        }
        else if (typeEnemy == 2)
        {
            currentHardEnemy--;
        }
        else if (typeEnemy == 4)
        {
            currentGodEnemy--;
        }
        switch (currentWave)
        {
            case 0:
                currentWave++;
                countMission = 0;
                isCreate = false;
                TutorialControl.Instance.Skip14();
                break;
            case 1:
                currentWave++;
                countMission = 0;
                isCreate = false;
                TutorialControl.Instance.Skip16();
                break;
        }
    }
    public void CheckEnemyTry()
    {
        CreateTry();
    }
    public void ResetSelectMap()
    {
        // Builds the key from "map", then modeMap, then indexMap, so mode "A" with index 3 gives
        // "mapA3".
        PlayerPrefs.SetString("selectmap",$"map{WaveInfo.Instace.modeMap}{WaveInfo.Instace.indexMap}");
    }


}
