/*
 * Runs the in-game HUD layer. OnShow resets per-run state, then Update polls every frame to drive
 * the first-level tutorial finger, the spoken 3-2-1 countdown, the level progress bar, the revive
 * countdown and post-revive invincibility. Most timers count frames rather than seconds, so their
 * lengths depend on frame rate. Revival starts in ShowAgainBtn, which starts the countdown. It
 * continues through the AgainBtn handler to ShowGo321Anim, whose end-of-animation callback
 * restarts the player and turns on invincibility. Other scripts reach the layer through the static
 * _instance to show tips, boss bars and praise popups.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class RunIngLayer : BaseLayer
{
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static RunIngLayer _instance;

	[Header("教学UI动画位置点数组")]
	public Transform[] pos;

	public Tweener tweenPath;

	[Header("是否开始动画")]
	public bool isTeachStart;

	[Header("教学UI动画销毁计时器")]
	public float rTimer;

	[Header("教学UI动画父节点")]
	public GameObject TeachObj;

	[Header("教学UI提示语")]
	public GameObject teachTip;

	[Header("教学UI提示语显示计时器")]
	public float showTimer;

	[Header("是否手指滑动")]
	public bool isMove;

	[Header("手指生成点计时器")]
	public int timer1;

	[Header("给生成的点父节点")]
	public Transform dian_Pos;
	[Header("是否释放教学UI对象列表")]
	bool isRestore = false;

	[Header("教学动画移动的对象")]
	public Transform teachT;
	[Header("本局金币获得数量显示")]
	public Text getCoinNum;
	[Header("boos出现红色闪烁")]
	public Animation tipAnima;

	[Header("金币生成位置")]
	public Transform coinPos;

	public Transform sightingImg;

	[Header("重新开始321Go倒计时动画")]
	public Animation go321;
	[Header("黑色的背景")]
	public GameObject bg;

	public Text test22;
    /// <summary>
    /// While true, Update counts frames in time1 and uses time2 as the step of the voice countdown;
    /// ShowGo321Anim sets it and Update clears it after the last line.
    /// </summary>
    bool changeTime;
    int time1 = 0;

    int time2 = 0;
	[Header("关卡进度条信息")]
	public GamgeSliderInfo gamgeSliderInfo;

	[Header("成功过关后背景")]
	public GameObject successBG;

	int lvNum;
	float _d;

	/// <summary>
	/// 进度条的值
	/// </summary>
	public float sliderValue;

	/// <summary>
	/// 平均值
	/// </summary>
	public float average;

	bool gameOverBool;

	[Header("出场提示语")]
	public Animation tipsAnim;

	[Header("提示语背景图片")]
	public List<Sprite> tipsSpriteBG;

	[Header("提示语图片")]
	public List<Sprite> tipsSpriteList;

	[Header("提示语背景")]
	public Image tipsBg;
	[Header("提示语文字")]
	public Image tipsImg;

	[Header("开始倒计时")]
	public bool countDownBool;
	/// <summary>
	/// Frame counter for the revive countdown; every 60th frame takes one off countDown2, the
	/// number on screen.
	/// </summary>
	int countDown1;
	[Header("复活倒计时")]
	public int countDownNum = 5;
	[Header("倒计时Text")]
	public Text countDownText;

	[Header("复活按钮")]
	public GameObject againBtn;

	[Header("复活按钮的呼吸动画")]
	public Animation againBtnAnim;


	[Header("是否复活无敌")]
	public bool invincibleBool;
	[Header("复活无敌时间")]
	public int invincibleTime = 3;
	/// <summary>
	/// invincibleTime2 counts frames inside a 60-frame cycle and invincibleTime3 counts finished
	/// cycles against invincibleTime.
	/// </summary>
	int invincibleTime2;
	int invincibleTime3;

	[Header("Boss血量信息")]
	public BossSliderInfo bossSliderInfo;

	int countDown2;
	[Header("复活界面背景动画")]
	public Animation fuhuoAnim;

	[	Header("倒计时数字动画")]
	public Animation againNumAnim;

	[Header("赞叹语")]
	public TipsInfo tipsInfo;

	int index3;
	int index4;

    private void Awake()
    {
		_instance = this;
    }
    public override void OnShow(object obj)
	{
		UserData.Instance.isBoss = false;
		Player.Instance.isDeath = false;
		showTimer = 0;
		isMove = false;
		teachTip.SetActive(false);
		TeachObj.SetActive(false);
		// Counts how often the layer has been shown; StartTeach plays the tutorial only when this
		// is exactly 1 on level id 0.
		AppData.Instance.isFirstT++;
		getCoinNum.text = "0";
		tipAnima.gameObject.SetActive(false);
		base.OnShow(obj);
		go321.gameObject.SetActive(false);
        bg.SetActive(false);
		successBG.SetActive(false);
		gamgeSliderInfo.nowLv.text=(AppData.Instance.m_lvId + 1).ToString();
		gamgeSliderInfo.nextLv.text=(AppData.Instance.m_lvId + 2).ToString();

		// lvNum is the number of segments in the progress bar; _d uses integer division, so with
		// lvNum 3 the markers sit 126 units apart.
		lvNum = ConfigManager.Instance.gameLvConfig.GetInfo(AppData.Instance.lvId).LvNum;
		_d = 380 / lvNum;
		InitSlider();
		sliderValue = 1f;
		// Each segment is worth average of the 0-to-1 bar, 0.25 when lvNum is 4; Update overwrites
		// sliderValue on the next frame.
		average = sliderValue / lvNum;
		gamgeSliderInfo.infoAnim.Play("GamgeSliderInfoIn");
		gameOverBool = false;

		countDown1 = 0;

		countDownBool = false;
		countDownText.text = countDownNum.ToString();
		againBtn.SetActive(false);
		// Restores the revive countdown to its start value for the new run.
		countDown2 = countDownNum;
		invincibleBool = false;
		bg.SetActive(false);
    }

	public void StartTeach()
	{
		if( AppData.Instance.lvId == 0 && AppData.Instance.isFirstT == 1)
		{
			TeachObj.SetActive(true);
			teachTip.SetActive(true);
			isMove = false;
			rTimer = 0f;
			isRestore = false;
			isTeachStart = true;
			// Copies the waypoint local positions for the finger; SetOptions(true) closes the
			// Catmull-Rom path and SetLoops(-1) repeats the 3-second lap until Update kills the
			// tween.
			Vector3[] wayPos = new Vector3[pos.Length];
			for (int i = 0; i < pos.Length; i++)
			{
				wayPos[i] = pos[i].localPosition;
			}
			tweenPath = teachT.DOLocalPath(wayPos, 3f, PathType.CatmullRom, PathMode.Full3D, 10, default).SetOptions(true, AxisConstraint.None, AxisConstraint.None).SetLoops(-1).SetEase(Ease.Linear);
		}




    }

	public void GameOver()
	{
		gameOverBool = true;
		gamgeSliderInfo.infoAnim.Play("GamgeSliderInfoOut");
	}

	/// <summary>
	/// Hides every marker first, so markers from a longer earlier level go away, then shows lvNum-1
	/// markers at segment boundaries; hangGangList needs at least lvNum-1 entries. Example: lvNum 4
	/// and _d 95 place markers at x 95, 190 and 285.
	/// </summary>
	void InitSlider()
	{
		for (int i = 0; i < gamgeSliderInfo.hangGangList.Count; i++)
		{
			gamgeSliderInfo.hangGangList[i].gameObject.SetActive(false);
		}
		if (lvNum> 1)
		{
			for (int i = 0; i < lvNum-1; i++)
			{
				gamgeSliderInfo.hangGangList[i].localPosition = new Vector3((i + 1) * _d, 1.2f, 0f);
				gamgeSliderInfo.hangGangList[i].gameObject.SetActive(true);
			}
		}
       
    }
	private void Update()
    {
	

        if (isTeachStart)
		{
            // Once isMove is true, the tip hides after 2 seconds and the tutorial tween and
            // objects are torn down after 2 seconds.
            if (isMove)
			{
                showTimer += Time.deltaTime;
                if (showTimer >= 2f)
                {
                    teachTip.SetActive(false);
                }
                rTimer += Time.deltaTime;
                if (rTimer >= 2f)
				{
					if (tweenPath != null)
					{
						tweenPath.Kill(false);
					}
					// isRestore keeps the pool restore to one call, though this branch runs every
					// frame after the 2 seconds.
					if (!isRestore)
					{
						isRestore = true;
						UIPool._instance.RestoreTeachUI();
                    }
					TeachObj.SetActive(false);
				}
			}

			if (teachT.gameObject.activeInHierarchy)
			{
				// Counted in frames: every 10th frame while the finger is visible, a pooled object
				// of id 1 is created at it and parented under dian_Pos.
				timer1 += 1;
				if (timer1>= 10)
				{
					timer1 = 0;
					UIPool._instance.Create(1, teachT).transform.parent = dian_Pos;

				}
			}
	
		}



        if (changeTime)
        {
            // Frame timeline: VO_3 at frame 25. At frame 85 time2 becomes 2, time1 jumps back to
            // 25 and VO_2 plays. The next multiple of 85 comes 60 frames later, at frame 145,
            // where VO_Go plays and the sequence resets.
            time1++;
            if(time2==0 && time1== 25)
            {
                time2 = 1;
                SoundManager.Instance.Play(Enums.SoundId.VO_3);
            }
            if(time1%85==0)
            {
                time2++;
                if(time2==2)
                {
                    time1 = 25;
                    SoundManager.Instance.Play(Enums.SoundId.VO_2);
                }
                if (time2 == 3)
                {
                    time1 = 0;
                    SoundManager.Instance.Play(Enums.SoundId.VO_Go);
                    time2 = 0;
                    changeTime = false;

                }
            }
        }

		if (!gameOverBool)
		{
			// Progress is the cleared share of the current segment plus all finished segments,
			// each worth average. Example: average 0.25, allWork 20, 5 children left and
			// zhuZhiIndex 2 give 0.75*0.25 + 0.25 = 0.4375. After GameOver the bar stays full.
			sliderValue = ((CubePool._instance.allWork - (float)CubePool._instance.colorWork.childCount) / CubePool._instance.allWork) * average + (CubePool._instance.zhuZhiIndex - 1) * average;
		}
		else
		{
			sliderValue = 1f;
		}
        UIMgr.Instance.sliderValue = sliderValue;
        gamgeSliderInfo.imgSlider.fillAmount = sliderValue;
            


        OnCountDown();

		Invincible();
	


	}

	/// <summary>
	/// 按钮监听
	/// </summary>
	/// <param name="btn"></param>
	public void OnBtnListener(GameObject btn)
	{
        // Dispatches on the clicked object's name; only AgainBtn is handled.
        if (btn.gameObject.name == "AgainBtn")
        {
			SDKTool._instance.FirebaseStatistics(3);
			fuhuoAnim.Play("TipsAnimOut");
			againBtn.SetActive(false);
            ShowGo321Anim();
        }     
    }



	public void ShowGo321Anim()
    {
		// Stops the revive countdown before it can open ResultLayer, and starts the voice sequence
		// that runs alongside Go321.
		countDown2 = countDownNum;
		countDown1 = 0;
		countDownBool = false;
        go321.gameObject.SetActive(true);
        go321.Play("Go321");
        changeTime = true;
        StartCoroutine(UIMgr.Instance.AnimBack(go321, "Go321", () =>
        {
            // Runs once Go321 stops playing: rebornNum 0 uses up the revive, the player resumes
            // and Invincible starts timing.
            Player.Instance.isDeath = false;
            UIMgr.Instance.rebornNum = 0;
            Player.Instance.countDownBool = true;
            Player.Instance.shooting = true;
            Player.Instance.gogo = true;
            Player.Instance.startGame = true;
            PlayerTrigger.Instance.ShowOrHide(true);
            Player.Instance.playerEffects.weiQiList[0].SetActive(true);
			Player.Instance.playerEffects.weiQiList[1].SetActive(true);
			invincibleBool = true;
			PlayerTrigger.Instance.zhaozi.SetActive(true);
			go321.gameObject.SetActive(false);
            bg.SetActive(false);





        }));
    }

    /// <summary>
    /// 展示提示语出场动画
    /// </summary>
    public void ShowTipsAnim(bool show, int index=0)
	{
		int bgIndex = 0;
		int tipIndex = 0;
		// bgIndex picks the background sprite and tipIndex the text sprite. For cases 1 and 2 the
		// background follows ChangeWaterColor.id1, which must be a valid index into tipsSpriteBG.
		switch (index)
		{
			case 0:
				bgIndex = 2;
				tipIndex = 0;
				break;
			case 1:
				bgIndex = ChangeWaterColor.Instance.id1;
				tipIndex = 1;
				break;
			case 2:
				bgIndex = ChangeWaterColor.Instance.id1;
				tipIndex = 2;
				break;
			case 3:
				bgIndex = 4;
				tipIndex = 3;
				break;
		}
		tipsBg.sprite = tipsSpriteBG[bgIndex];
		tipsImg.sprite = tipsSpriteList[tipIndex];
		tipsImg.SetNativeSize();
		if (show)
		{
			
			tipsAnim.gameObject.SetActive(true);
			// Index 0 is the boss entrance: it also plays the red flash, hidden again when
			// TipsAnimBossIn ends, and waits longer before the out sound.
			if (index == 0)
			{
				tipsAnim.Play("TipsAnimBossIn");
				tipAnima.gameObject.SetActive(true);
				tipAnima.Play("tipAnima");

				StartCoroutine(UIOutSound(2.2f));

				StartCoroutine(UIMgr.Instance.AnimBack(tipsAnim,"TipsAnimBossIn", () =>{
					tipAnima.gameObject.SetActive(false);
				}));
			}
			else
			{
				tipsAnim.Play("TipsAnimIn");
				StartCoroutine(UIOutSound(1.0f));

			}

		}
		else
		{
			tipsAnim.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Plays UiOut delay seconds after the tip animation starts.
	/// </summary>
	IEnumerator UIOutSound(float delay)
	{
		yield return new WaitForSeconds(delay);
		SoundManager.Instance.Play(Enums.SoundId.UiOut);
	}

	/// <summary>
	/// 复活倒计时
	/// </summary>
	void OnCountDown()
	{
		if( countDownBool)
		{
			countDown1++;
			// Each 60 frames is one tick; with countDownNum 5 the count reaches 0 after 300 frames
			// and ResultLayer is shown.
			if(countDown1 %60 ==0)
			{
				SoundManager.Instance.Play(Enums.SoundId.countDown);
				countDown2--;
				countDownText.text = countDown2.ToString();
				if(countDown2 <=0)
				{
					againBtn.SetActive(false);
					UIMgr.Instance.ShowLayer(Enums.LayerId.ResultLayer);
				}
			}

		}
	}

	/// <summary>
	/// 出现复活按钮
	/// </summary>
	public void ShowAgainBtn()
	{
		// Shows the dark background and restarts the countdown from countDownNum, which
		// OnCountDown ticks down in Update.
		SDKTool._instance.FirebaseStatistics(2);
		bg.SetActive(true);
		countDown2 = countDownNum;
		countDown1 = 0;

		againBtn.SetActive(true);
		countDownBool = true;
		againNumAnim.Play("AgainNumAnim");
	}


	public void Invincible()
	{
		if (invincibleBool)
		{
			invincibleTime2 +=1;
			// Every 30 frames the hit colour toggles; every 60 frames the counter resets and one
			// cycle is counted. With invincibleTime 3 the collider is re-enabled after 180 frames
			// and zhaozi is hidden.
			if(invincibleTime2 %30 ==0)
			{
				PlayerTrigger.Instance.hitChangeColor.ChangeBool();
			}

			if (invincibleTime2 %60 ==0)
			{
				invincibleTime2 = 0;
				invincibleTime3 += 1;
				if(invincibleTime3 >= invincibleTime)
				{
					invincibleTime2 = 0;
					invincibleTime3 = 0;
					Player.Instance.playerObj.GetComponent<BoxCollider>().enabled = true ;
					invincibleBool = false ;
					PlayerTrigger.Instance.zhaozi.SetActive( false);
				}
			}
		}
	}

	public void ShowOrHide(bool show)
	{
		// Swaps the level bar for the boss health bar; hiding waits for the boss bar's out
		// animation before deactivating it and bringing the level bar back.
		if (show)
		{
			gamgeSliderInfo.infoAnim.Play("GamgeSliderInfoOut");
			bossSliderInfo.obj.SetActive(true);
			bossSliderInfo.bossSliderAnim.Play("GamgeSliderInfoIn");
		}
		else
		{
			bossSliderInfo.bossSliderAnim.Play("GamgeSliderInfoOut");
			StartCoroutine(UIMgr.Instance.AnimBack(bossSliderInfo.bossSliderAnim, "GamgeSliderInfoOut", () =>{
				Debug.Log("播放完了....");
				bossSliderInfo.obj.SetActive(false);
				gamgeSliderInfo.infoAnim.Play("GamgeSliderInfoIn");
			}));
		}
	}

	private void OnDisable()
	{
		// Stops every animation and hides the boss bar and tip, so the next show starts from a
		// stopped state.
		bossSliderInfo.obj.SetActive(false);
		tipAnima.Stop();
		go321.Stop();
		tipsAnim.Stop();
		againBtnAnim.Stop();
		fuhuoAnim.Stop();
		againNumAnim.Stop();
		tipsAnim.gameObject.SetActive(false);
	}

	/// <summary>
	/// 展示赞叹语
	/// </summary>
	public void	ShowTipsInfo()
	{
		// Random.Range with ints excludes the upper bound, so index3 is 2 or 3; it is both the
		// pool id and the choice of leftRihtList entry.
		index3 = Random.Range(2, 4);
		if(index3== 2)
		{
			UIPool._instance.Create(index3, tipsInfo.leftRihtList[0]);
		}
		else
		{
			UIPool._instance.Create(index3, tipsInfo.leftRihtList[1]);
		}
	}


}
