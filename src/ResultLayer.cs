/*
 * Drives the end-of-round result screen. Each time the layer is enabled, OnEnable takes the
 * round's coin count and progress value from UIMgr and resets both to zero. It then builds either
 * the failure view or the success view, including the level strip, boss markers and up to three
 * stars. OnShow, called by the layer system, sets the player and physics state for a finished
 * round. The button handler picks the level id to load from AppData before restarting, advancing
 * or returning to the main layer, and clears UIMgr.SuccessGame on every click.
 */
using LitJson;
using System.Collections.Generic;
using DG.Tweening;
using Enums;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成功布局脚本
/// </summary>
public class ResultLayer : BaseLayer
{
    public Button BackMainBtn;
    public Button RestartBtn;
    public Button NextPassBtn;
    public Button TeachBtn;
    public FireUI fireUI;
    [Header("达成的大星星数量")]
    public List<GameObject> stars;
    [Header("进度条上显示的小星星数量")]
    public List<GameObject> sliderStars;
    [Header("结算进度条")]
    public Slider resultSlider;
    [Header("成功显示")]
    public GameObject scusses;
    [Header("失败显示")]
    public GameObject failed;
    /// <summary>
    /// Progress read from UIMgr.sliderValue in OnEnable; a value below 1 selects the failure view,
    /// and 0.3, 0.5 and 0.99 unlock the first, second and third star.
    /// </summary>
    private float value;

    [Header("关卡显示父节点")]
    public Transform _Lv_pos;
    [Header("关卡显示")]
    public List<GameObject> Lv_shows;
    [Header("boss关卡显示")]
    public List<GameObject> Lv_boss;
    [Header("关卡数字显示")]
    public List<Text> Lv_T;
    [Header("当前为第一关时隐藏箭头")]
    public GameObject image_1;
    [Header("本局获得金币数量显示--->百位")]
    public Text num_baiwei;
    [Header("本局获得金币数量显示--->十位")]
    public Text num_shiwei;
    [Header("本局获得金币数量显示--->个位")]
    public Text num_gewei;

    [Header("当前关卡---->此为通关已增加的关卡----假关卡")]
    public int _Lv=1;
    [Header("当前关卡----真关卡")]
    public int r_Lv = 1;

    [Header("升级教学UI")]
    public GameObject upTeachUI;
    [Header("结算界面点击教学按钮显示的UI")]
    public GameObject TeachUIshow;

    /// <summary>
    /// Position that the cube pool and the player cube are moved back to before any button action.
    /// </summary>
    private Vector3 startV3 = new Vector3(0, 0, 3);

    private void OnEnable()
    {
        TeachUIshow.SetActive(false);
        UserData.Instance.isBoss = false;
        // Counts result screens shown; the upgrade tutorial opens only when the count reaches
        // exactly 1, and CloseTeachBtn increments it again, so later showings see a higher count.
        AppData.Instance.teachTimes++;
        BackMainBtn.enabled = true;
        RestartBtn.enabled = true;
        NextPassBtn.enabled = true;
        upTeachUI.SetActive(false);
        if (AppData.Instance.teachTimes ==1)
        {
            SDKTool._instance.FirebaseStatistics(0);   //教程玩到通关模块
            upTeachUI.SetActive(true);
        }

        RestartBtn.gameObject.SetActive(false);
        NextPassBtn.gameObject.SetActive(false);

        _Lv_pos.localPosition = Vector3.zero;

        // 获得的金币
        UIMgr.Instance.ChangeCoinNum(UIMgr.Instance.getCoinNum);
        // Splits the coin count into digits: 357 gives 3, 5 and 7. Counts of 1000 or more put
        // several digits in the hundreds text, for example 1234 shows 12, 3 and 4.
        num_baiwei.text = (UIMgr.Instance.getCoinNum / 100).ToString();
        num_shiwei.text = (UIMgr.Instance.getCoinNum % 100 / 10).ToString();
        num_gewei.text = (UIMgr.Instance.getCoinNum % 10).ToString();
        UIMgr.Instance.getCoinNum = 0;

        fireUI.RefreshLv();
        failed.SetActive(false);
        scusses.SetActive(false);


        // The progress value is consumed here: resetting UIMgr.sliderValue keeps a later showing
        // from reusing this round's value.
        value = UIMgr.Instance.sliderValue;
        UIMgr.Instance.sliderValue = 0f;
        resultSlider.value = value;
        
        // sliderStars is indexed with the count of stars, so it needs at least as many entries as
        // stars.
        for (int i = 0; i < stars.Count; i++)
        {
            stars[i].SetActive(false);
            sliderStars[i].SetActive(false);
        }

        // Failure view: the level labels start at m_lvId, and the strip stays at its origin with
        // no slide animation.
        if(value < 1f)
        {
            RestartBtn.gameObject.SetActive(true);
            NextPassBtn.gameObject.SetActive(false);
            scusses.SetActive(false);
            failed.SetActive(true);
            _Lv_pos.localPosition = Vector3.zero;
            _Lv = AppData.Instance.m_lvId + 1;
            r_Lv = AppData.Instance.lvId;
            // Level 0 or 1 has no previous level, so the arrow and the first strip entry are
            // hidden.
            if (r_Lv == 1 || r_Lv == 0)
            {
                image_1.SetActive(false);
                Lv_shows[0].SetActive(false);
            }
            else
            {
                image_1.SetActive(true);
                Lv_shows[0].SetActive(true);
            }

            // r_Lv modulo 5 picks which Lv_boss entry to light: 0 lights index 0, 1 lights none, 2
            // lights 3, 3 lights 2 and 4 lights 1. If the list is shorter than the chosen index,
            // nothing lights.
            if(r_Lv %5 == 0)
            {
                //休闲关卡
                for (int i = 0; i < Lv_boss.Count; i++)
                {
                    //关卡初始数字-1
                    if(i==0)
                    { Lv_boss[i].SetActive(true); }
                    else
                    { Lv_boss[i].SetActive(false); }
                }
            }
            else if(r_Lv %5 == 1)
            {
                for (int i = 0; i < Lv_boss.Count; i++)
                {
                    Lv_boss[i].SetActive(false);
                }
            }
            else if(r_Lv %5 == 2)
            {
                for (int i = 0; i < Lv_boss.Count; i++)
                {
                    //关卡初始数字-1
                    if(i==3)
                    { Lv_boss[i].SetActive(true); }
                    else
                    { Lv_boss[i].SetActive(false); }
                }
            }
            else if(r_Lv %5 == 3)
            {
                for (int i = 0; i < Lv_boss.Count; i++)
                {
                    //关卡初始数字-1
                    if(i==2)
                    { Lv_boss[i].SetActive(true); }
                    else
                    { Lv_boss[i].SetActive(false); }
                }
            }
            else if(r_Lv %5 == 4)
            {
                for (int i = 0; i < Lv_boss.Count; i++)
                {
                    //关卡初始数字-1
                    if(i==1)
                    {
                        Lv_boss[i].SetActive(true);
                    }
                    else
                    { Lv_boss[i].SetActive(false); }
                }
            }

            // Runs after the modulo choice and overrides it, so levels 0 and 1 show no boss
            // marker.
            if (r_Lv == 1 || r_Lv == 0)
            {
                for (int i = 0; i < Lv_boss.Count; i++)
                {
                    Lv_boss[i].SetActive(false);
                }
            }
            // Labels begin one below _Lv: with m_lvId 7, _Lv is 8 and then 7, so the labels read
            // 7, 8, 9 and so on.
            _Lv--;
            for (int i = 0; i < Lv_T.Count; i++)
            {
                Lv_T[i].text = _Lv.ToString();
                _Lv++;
            }

            // Entry 1 is the highlighted level at full scale; the other entries sit at 0.8.
            for (int i = 0; i < Lv_shows.Count; i++)
            {
                if(i==1)
                {
                    Lv_shows[i].transform.localScale = Vector3.one;
                }
                else
                {
                    Lv_shows[i].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }
            }
                
        }
        else
        {
            RestartBtn.gameObject.SetActive(false);
            NextPassBtn.gameObject.SetActive(true);
            scusses.SetActive(true);
            failed.SetActive(false);
            // Uses the same inputs as the failure branch, but the labels start one level lower and
            // the strip then slides forward by one slot.
            _Lv = AppData.Instance.m_lvId + 1;
            r_Lv = AppData.Instance.lvId;

            if (r_Lv == 1)
            {
                image_1.SetActive(false);
                Lv_shows[0].SetActive(false);
            }
            else
            {
                image_1.SetActive(true);
                Lv_shows[0].SetActive(true);
            }

            // The success mapping of r_Lv modulo 5 is the failure mapping moved one entry along: 0
            // lights index 1, 1 lights 0, 2 lights none, 3 lights 3 and 4 lights 2. This matches
            // the labels starting one level lower.
            if (r_Lv %5 == 0)
            {
                for (int i = 0; i < Lv_boss.Count; i++)
                {
                    //关卡初始数字
                    if(i==1)
                    { Lv_boss[i].SetActive(true); }
                    else
                    { Lv_boss[i].SetActive(false); }
                }
            }
            else if(r_Lv %5 == 1)
            {
                for (int i = 0; i < Lv_boss.Count; i++)
                {
                    //关卡初始数字
                    if(i==0)
                    { Lv_boss[i].SetActive(true); }
                    else
                    { Lv_boss[i].SetActive(false); }
                }
            }
            else if(r_Lv %5 == 2)
            {
                for (int i = 0; i < Lv_boss.Count; i++)
                {
                    Lv_boss[i].SetActive(false);
                }
            }
            else if(r_Lv %5 == 3)
            {
                for (int i = 0; i < Lv_boss.Count; i++)
                {
                    //关卡初始数字
                    if(i==3)
                    { Lv_boss[i].SetActive(true); }
                    else
                    { Lv_boss[i].SetActive(false); }
                }
            }
            else if(r_Lv %5 == 4)
            {
                for (int i = 0; i < Lv_boss.Count; i++)
                {
                    //关卡初始数字
                    if(i==2)
                    { Lv_boss[i].SetActive(true); }
                    else
                    { Lv_boss[i].SetActive(false); }
                }
            }

            if (r_Lv == 1)
            {
                for (int i = 0; i < Lv_boss.Count; i++)
                {
                    Lv_boss[i].SetActive(false);
                }
            }
            // With m_lvId 7, _Lv becomes 6 and the labels read 6, 7, 8 and so on.
            _Lv = _Lv - 2;
            for (int i = 0; i < Lv_T.Count; i++)
            {
                Lv_T[i].text = _Lv.ToString();
                _Lv++;
            }
            for (int i = 0; i < Lv_shows.Count; i++)
            {
                if(i==1)
                {
                    Lv_shows[i].transform.localScale = Vector3.one;
                }
                else
                {
                    Lv_shows[i].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f); 
                }
            }
            // Captured by the completion callback so that a second completion cannot start another
            // scale sequence while one is still running; the sequence's last callback clears it.
            bool isScaling = false;
            Vector3[] points = new Vector3[2];
            points[0] = Vector3.zero;
            // Slides the strip 131 units left over 0.2 seconds, then shrinks entry 1 and grows
            // entry 2, so the highlight moves to the next level.
            points[1] = new Vector3(-131, 0, 0);
            Tweener tweenPath = _Lv_pos.DOLocalPath(points, 0.2f, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
            {
                if (!isScaling)
                {
                    isScaling = true;
                    Sequence transSeq = DOTween.Sequence();
                    transSeq.Append(Lv_shows[1].transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.1f));
                    transSeq.Append(Lv_shows[2].transform.DOScale(Vector3.one, 0.1f));
                    transSeq.AppendCallback(() => { isScaling = false; });
                }
            }).SetAutoKill(true);
            tweenPath.SetEase(Ease.Linear);
        }
        // Stars are nested, so each threshold needs the lower ones: a value of 0.6 lights two
        // stars. The star sound plays once for any value of 0.3 or more.
        if (value >= 0.3f)
        {
            SoundManager.Instance.Play(SoundId.Star);
            stars[0].SetActive(true);
            sliderStars[0].SetActive(true);

            if (value >= 0.5f)
            {
                stars[1].SetActive(true);
                sliderStars[1].SetActive(true);

                if (value >= 0.99f)
                {
                    stars[2].SetActive(true);
                    sliderStars[2].SetActive(true);
                }
            }
        }
        SDKTool._instance.FirebaseStatistics(4);  //关卡打开次数
    }

    public override void OnShow(object obj)
    {
        base.OnShow(obj);
        Player.Instance.isDeath = true;
        Player.Instance.gogo = false;
        // Overwrites the global physics gravity, which affects every rigidbody in the scene and
        // not only this layer.
        Physics.gravity = new Vector3(0, -39.8f, 0);
        SelfDestruction.Instance.Initialize();
        //隐藏关卡条的粒子和回合数
        PlayerTrigger.Instance.ShowOrHide(true);
        Player.Instance.Info();
        Player.Instance.gogo = false;
        Player.Instance.GameYes = true;
    }
    private void Update()
    {
    }

    /// <summary>
    /// 关于升级弹窗的回调
    /// </summary>
    public void CloseTeachBtn()
    {
        // Closing the upgrade tutorial calls fireUI.UpPower and increments teachTimes once more,
        // so the count moves past 1.
        fireUI.UpPower();
        upTeachUI.SetActive(false);
        AppData.Instance.teachTimes++;

    }
    /// <summary>
    /// 点击右下角按钮显示的UI
    /// </summary>
    public void ShowTeachUI()
    {
        UIPool._instance.RestoreUpAnima();
        SoundManager.Instance.Play(SoundId.Btn);
        TeachUIshow.SetActive(true);
    }
     /// <summary>
    /// 点击关闭显示的左右滑动界面
    /// </summary>
    public void CloseTeachUI()
    {
        SoundManager.Instance.Play(SoundId.Btn);
        TeachUIshow.SetActive(false);
    }
    /// <summary>
    /// 布局上的点击事件
    /// </summary>
    /// <param name="btn"></param>
    public void OnBtnListener(GameObject btn)
    {
        // Shared reset for every button: restores the upgrade animation and the water colour and
        // point, and moves the cube pool and player cube back to startV3 before the chosen action
        // runs.
        UIPool._instance.RestoreUpAnima();
        ChangeWaterColor.Instance.ChangePoint(true);
        ChangeWaterColor.Instance.ChangeColor();
        CubePool._instance.transform.position = startV3;
        Player.Instance.cube.position = startV3;
        Player.Instance.RestorePool();

        // Buttons are told apart by GameObject name, so the scene object names must match these
        // strings exactly for a branch to run.
        if (btn.gameObject.name == "BackMainBtn")
        {
            // Going home and advancing both load the highest reached level, lvIdMax.
            AppData.Instance.lvId = AppData.Instance.lvIdMax;

            SoundManager.Instance.Play(SoundId.Btn);
            UIMgr.Instance.ShowLayer(LayerId.LayerMain);
            BackMainBtn.enabled = false;
            Player.Instance.OnAgain(true);
            UIMgr.Instance.ShowDiamondInfo(true);
        }
        if (btn.gameObject.name == "NextPassBtn")
        {
            SDKTool._instance.FirebaseStatistics(7); //下一关
            AppData.Instance.lvId = AppData.Instance.lvIdMax;
            SoundManager.Instance.Play(SoundId.Btn);
            UIMgr.Instance.HideLayer(LayerId.ResultLayer);
            BackMainBtn.enabled = false;
            Player.Instance.OnAgain(true);
            UIMgr.Instance.ShowDiamondInfo(false);
            MainLayer.Instance.StartGame(true);
            UIMgr.Instance.StatGame();
        }
        if (btn.gameObject.name == "RestartBtn")
        {
            SDKTool._instance.FirebaseStatistics(8);  //重来
            // Restarting after a win replays the cleared level: with lvIdMax 6, lvId becomes 5 and
            // m_lvId drops by one. After a loss, lvId is left as it was; when lvIdMax is 0, lvId
            // is set to 0.
            if (AppData.Instance.lvIdMax != 0)
            {
                if (UIMgr.Instance.SuccessGame)
                {
                    AppData.Instance.lvId = AppData.Instance.lvIdMax - 1;
                    AppData.Instance.m_lvId--;
                }
                    
            }
            else
            {
                AppData.Instance.lvId = 0;
            }
            
            SoundManager.Instance.Play(SoundId.Btn);
            UIMgr.Instance.HideLayer(LayerId.ResultLayer);
            BackMainBtn.enabled = false;
            Player.Instance.OnAgain(true);
            UIMgr.Instance.ShowDiamondInfo(false);
            MainLayer.Instance.StartGame(true);
            UIMgr.Instance.StatGame();
        }
        // Cleared after every click, including names that match no branch, so the next restart
        // reads the flag set by the next round.
        UIMgr.Instance.SuccessGame = false;
    }

}
