using System;
using UnityEngine;

public class GameScene : MonoBehaviour {

	public EZUIButton[] btnFever = new EZUIButton[4];
	private int nMyLeftFeverCount = 1;
	public SpriteText textFeverTime;
    private bool bIsFeverCoolTime = false;
    private bool bDidUseAutoPerfect = false;
    private float fAutoPerfectTime = 0.0f;
	public float fItemCoolTime = 20.0f;
    private float fAccumFeverTime = 0.0f;
    private float fAccumFeverCoolTime = 0.0f;
    private float fAccumPerfectTime = 0.0f;

    private CMyCharItem cMyCharItem_Fever = null;
    private CMyCharItem cMyCharItem_AutoPerfect = null;
    public EZUIButton btnPerfect;
    public EZUIButton btnEnergyUp;
    private SpriteText textStarPoint;
    private PackedSprite spriteLevel;
    private Vector3 vSpriteLevel;

	public SpriteText textScore;
	public PackedSprite spritePreview;
	private SpriteText textPreview;
	public SpriteText textAutoPerfect;
	public SpriteText textAutoPerfectTime;

	public EZUIProgressBar progressLevel;

	public GameObject musicInfoObject;
	public GameObject resultObject;

    private PackedSprite spriteGrade;
    private SpriteText textResultScore;


    public EZUIButton btnPause;
    public EZUIButton btnWait;

	public SpriteText textInfoCombo;
	public SpriteText textInfoScore;
	public SpriteText textInfoScoreTitle;

	private int nHitCount = 0;
	private int nCombo = 0;
	private int nCalcCombo = 0;
	private int nCalcScore = 0;

	public int nCurStarEnergy = 0;
    private int nCurStarEnergyCount = 2;

	private GameObject helpEnergy;
	private GameObject helpFever;
	private GameObject helpPause;

	private int iBeforeHighScore = 0;

	private bool bNewRecordSuccess = false;


	private float fRatioX;
	private float fRatioY;


	public SpriteText textComboCount;
	public SpriteText textComboMission;

	private int nComboState = 0;

    public PackedSprite NotEnoughStar1;
    public PackedSprite NotEnoughStar2;

    public Texture TestCross;

	// Use this for initialization
	void Awake()
	{
		fRatioX = Screen.width / 480.0f;
		fRatioY = Screen.height / 320.0f;
		
		CGame.objGameScene = this;

		Input.multiTouchEnabled = true;
	}

	void Start () 
	{
		fRatioX = Screen.width / 480.0f;
		fRatioY = Screen.height / 320.0f;


		NoteManager.GetInstance.nTotalNoteCount = 0;

		foreach (SPlayData item in InfoPlayer.g_arrPlayList)
		{
			if (item.Id == IntegrateClass.iMySelectMusicID)
			{
				iBeforeHighScore = item.Score;
				break;
			}
		}

		IntegrateClass.iScore = 0;
		IntegrateClass.nMissCount = 0;
		IntegrateClass.nBadCount = 0;
		IntegrateClass.nGoodCount = 0;
		IntegrateClass.nPerfectCount = 0;
		IntegrateClass.nMaxComboCount = 0;
		IntegrateClass.nFeverCount = 0;
		IntegrateClass.iAddExp = 0;
		IntegrateClass.iAddStarPoint = 0;
		IntegrateClass.iAddGiftPoint = 0;
        IntegrateClass.iUseStarPoint = 0;
        IntegrateClass.iPlayerStarPoint = InfoPlayer.g_iMyStarPoint;

        IntegrateClass.nResultSave = 0;

		nCombo = 0;
		nCalcCombo = 0;
		nCalcScore = 0;
		nHitCount = 0;

        nCurStarEnergy = 0;
        nCurStarEnergyCount = 2;

        bDidUseAutoPerfect = false;
        fAccumFeverTime = 0.0f;
        fAccumPerfectTime = 0.0f;
        cMyCharItem_AutoPerfect = null;
        cMyCharItem_Fever = null;

        fAutoPerfectTime = ClassGameBalance.fDefaultAutoPerfectTime;

        IntegrateClass.bFeverMode = false;
        IntegrateClass.bAutoPlay = false;

		nComboState = 0;

        nCurStarEnergy = nCurStarEnergyCount * ClassGameBalance.nMaxStarEnergyPerCount;

		if (null != btnPause)
        {
            btnPause.AddInputDelegate(EventDelegate);
            btnPause.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            float fx = btnPause.gameObject.transform.position.x * fRatioX;
            float fy = btnPause.gameObject.transform.position.y * fRatioY;
            btnPause.gameObject.transform.position = new Vector3(fx, fy, 1.0f);
        }

        if (null != btnWait)
        {
            btnWait.AddInputDelegate(EventDelegate);
            btnWait.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            float fx = btnWait.gameObject.transform.position.x * fRatioX;
            float fy = btnWait.gameObject.transform.position.y * fRatioY;
            btnWait.gameObject.transform.position = new Vector3(fx, fy, -4.0f);
			btnWait.gameObject.active = false;
        }

		if (null != textInfoCombo)
        {
            textInfoCombo.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            float fx = textInfoCombo.gameObject.transform.position.x * fRatioX;
            float fy = textInfoCombo.gameObject.transform.position.y * fRatioY;
            textInfoCombo.gameObject.transform.position = new Vector3(fx, fy, 1.0f);
        }

        if (null != textInfoScore)
        {
            textInfoScore.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            float fx = textInfoScore.gameObject.transform.position.x * fRatioX;
            float fy = textInfoScore.gameObject.transform.position.y * fRatioY;
            textInfoScore.gameObject.transform.position = new Vector3(fx, fy, 1.0f);
        }

        if (null != textInfoScoreTitle)
        {
            textInfoScoreTitle.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            float fx = textInfoScoreTitle.gameObject.transform.position.x * fRatioX;
            float fy = textInfoScoreTitle.gameObject.transform.position.y * fRatioY;
            textInfoScoreTitle.gameObject.transform.position = new Vector3(fx, fy, 1.0f);
        }

		if (null != textAutoPerfect)
        {
            textAutoPerfect.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            float fx = textAutoPerfect.gameObject.transform.position.x * fRatioX;
            float fy = textAutoPerfect.gameObject.transform.position.y * fRatioY;
            textAutoPerfect.gameObject.transform.position = new Vector3(fx, fy, 1.0f);

			SetActiveAutoPlay(false);
        }

        nMyLeftFeverCount = 1;

        cMyCharItem_Fever = CCharacter._CharacterManager.myCharacter.Get_MyCharItemFunction(EProductFunctionType.FEVER);
        if (cMyCharItem_Fever != null)
        {
            if (string.IsNullOrEmpty(cMyCharItem_Fever.product.nFunctionParam1) == false)
            {
                fItemCoolTime = Convert.ToSingle(cMyCharItem_Fever.product.nFunctionParam1);
            }
        }
        if (NotEnoughStar1 != null)
        {
            NotEnoughStar1.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            float fx = NotEnoughStar1.gameObject.transform.position.x * fRatioX;
            float fy = NotEnoughStar1.gameObject.transform.position.y * fRatioY;
            NotEnoughStar1.gameObject.transform.position = new Vector3(fx, fy, 1.0f);
            NotEnoughStar1.gameObject.active = false;
        }
        if (NotEnoughStar2 != null)
        {
            NotEnoughStar2.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            float fx = NotEnoughStar2.gameObject.transform.position.x * fRatioX;
            float fy = NotEnoughStar2.gameObject.transform.position.y * fRatioY;
            NotEnoughStar2.gameObject.transform.position = new Vector3(fx, fy, 1.0f);
            NotEnoughStar2.gameObject.active = false;
        }
        if (textFeverTime != null)
        {
            textFeverTime.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            float fx = textFeverTime.gameObject.transform.position.x * fRatioX;
            float fy = textFeverTime.gameObject.transform.position.y * fRatioY;
            textFeverTime.gameObject.transform.position = new Vector3(fx, fy, 0.0f);
            textFeverTime.gameObject.active = false;
        }

        for (int i = 0; i < nMyLeftFeverCount; i++)
        {
            if (btnFever[i])
            {
                btnFever[i].AddInputDelegate(EventDelegate);
                btnFever[i].gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
                float fx = btnFever[i].gameObject.transform.position.x * fRatioX;
                float fy = btnFever[i].gameObject.transform.position.y * fRatioY;
                btnFever[i].gameObject.transform.position = new Vector3(fx, fy, 1.0f);
                btnFever[i].gameObject.transform.GetComponent<BoxCollider>().size = new Vector3(60, 60, 0);
                btnFever[i].gameObject.active = true;

                ApplyStarPointToFunctional();
            }
        }

        if (btnPerfect)
        {
            btnPerfect.AddInputDelegate(EventDelegate);
            btnPerfect.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            float fx = btnPerfect.gameObject.transform.position.x * fRatioX;
            float fy = btnPerfect.gameObject.transform.position.y * fRatioY;
            btnPerfect.gameObject.transform.position = new Vector3(fx, fy, 1.0f);
            btnPerfect.gameObject.active = false;

            cMyCharItem_AutoPerfect = CCharacter._CharacterManager.myCharacter.Get_MyCharItemFunction(EProductFunctionType.AUTOPERFECT);
            if (cMyCharItem_AutoPerfect != null)
            {
                btnPerfect.gameObject.active = true;
                if (cMyCharItem_AutoPerfect.product.nFunctionParam1 != string.Empty)
                {
                    fAutoPerfectTime = Convert.ToSingle(cMyCharItem_AutoPerfect.product.nFunctionParam1);
                }
            }
        }

        if (btnEnergyUp)
        {
            btnEnergyUp.AddInputDelegate(EventDelegate);
            btnEnergyUp.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            btnEnergyUp.gameObject.transform.GetComponent<BoxCollider>().size = new Vector3(60, 60, 0);
            float fx = btnEnergyUp.gameObject.transform.position.x * fRatioX;
            float fy = btnEnergyUp.gameObject.transform.position.y * fRatioY;
            btnEnergyUp.gameObject.transform.position = new Vector3(fx, fy, 1.0f);

            Transform tf = btnEnergyUp.gameObject.transform.FindChild("spriteStarPoint");
            if (null != tf)
            {
                textStarPoint = tf.FindChild("textStarPoint").GetComponent(typeof(SpriteText)) as SpriteText;
                if (null != textStarPoint)
                {
                    textStarPoint.Text = IntegrateClass.iPlayerStarPoint.ToString();
                }
            }

            spriteLevel = btnEnergyUp.gameObject.transform.FindChild("spriteLevel").GetComponent(typeof(PackedSprite)) as PackedSprite;
            if (null != spriteLevel)
            {
                vSpriteLevel = spriteLevel.transform.localPosition;
                float fxOffset = ((int)IntegrateClass.difficultyMode * spriteLevel.width) - spriteLevel.width;
                spriteLevel.PlayAnim(IntegrateClass.difficultyMode.ToString());
                Vector3 vOffset = spriteLevel.transform.localPosition;
                vOffset.x = vSpriteLevel.x + fxOffset;
                spriteLevel.transform.localPosition = vOffset;
            }

            ApplyStarPointToFunctional();
        }

        if (null != textComboCount)
        {
            textComboCount.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            float fx = textComboCount.gameObject.transform.position.x * fRatioX;
            float fy = textComboCount.gameObject.transform.position.y * fRatioY;
            textComboCount.gameObject.transform.position = new Vector3(fx, fy, 1.0f);
			textComboCount.gameObject.active = false;
        }

        if (null != textComboMission)
        {
            textComboMission.gameObject.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);
            float fx = textComboMission.gameObject.transform.position.x * fRatioX;
            float fy = textComboMission.gameObject.transform.position.y * fRatioY;
            textComboMission.gameObject.transform.position = new Vector3(fx, fy, 1.0f);
			textComboMission.gameObject.active = false;
        }

		if (null != progressLevel)
        {
            progressLevel.Value = (float)nCurStarEnergyCount / (float)ClassGameBalance.nMaxLevelCount;
        }

		InitResult();

		IntegrateClass.difficultyMode = DifficultyMode.Easy;
		SetLevelText();
	}

    private void SetActiveAutoPlay(bool p_bActive)
    {
		textAutoPerfect.gameObject.active = p_bActive;
		textAutoPerfectTime.gameObject.active = p_bActive;
    }

	private void InitResult()
	{
		if (null != resultObject)
		{
			resultObject.transform.localScale = new Vector3(fRatioX, fRatioX, 1.0f);
			resultObject.transform.position = new Vector3(resultObject.transform.position.x * fRatioX + 1000.0f, resultObject.transform.position.y * fRatioY, resultObject.transform.position.z);

			spriteGrade = resultObject.transform.FindChild("spriteGrade").GetComponent(typeof(PackedSprite)) as PackedSprite;
			if (null != spriteGrade)
			{
				spriteGrade.PlayAnim(1);
			}

			textResultScore = resultObject.transform.FindChild("textScore").GetComponent(typeof(SpriteText)) as SpriteText;
			if (null != textResultScore)
			{
				textResultScore.Text = "0";
			}
		}
	}

    private void ApplyStarPointToFunctional()
    {
        if (IntegrateClass.iPlayerStarPoint >= ClassGameBalance.StarPointPerStarEnergyCount)
        {
            btnEnergyUp.SetControlState(EZUIButton.CONTROL_STATE.NORMAL);
            NotEnoughStar1.gameObject.active = false;
        }
        else
        {
            btnEnergyUp.SetControlState(EZUIButton.CONTROL_STATE.DISABLED);
            NotEnoughStar1.gameObject.active = true;
        }

        if (IntegrateClass.iPlayerStarPoint >= ClassGameBalance.StarPointPerFeverCount)
        {
            if (bIsFeverCoolTime == true)
            {
                btnFever[0].SetControlState(EZUIButton.CONTROL_STATE.DISABLED);
                NotEnoughStar2.gameObject.active = false;
            }
            else
            {
                btnFever[0].SetControlState(EZUIButton.CONTROL_STATE.NORMAL);
                NotEnoughStar2.gameObject.active = false;
            }
        }
        else
        {
            btnFever[0].SetControlState(EZUIButton.CONTROL_STATE.DISABLED);
            NotEnoughStar2.gameObject.active = true;
        }

    }

	void Update()
	{
		if (CGame.g_bGamePause)
			return;

		if ((CGame.g_BGMTotalTime - CGame.g_BGMTime) < 5.0f && CGame.g_BGMTotalTime > 0.0f)
		{
			btnFever[0].SetControlState(EZUIButton.CONTROL_STATE.DISABLED);
			btnEnergyUp.SetControlState(EZUIButton.CONTROL_STATE.DISABLED);
		}


		if (iBeforeHighScore > 0 && IntegrateClass.iScore > iBeforeHighScore)
		{
			if (bNewRecordSuccess == false)
			{
				bNewRecordSuccess = true;
				CMain.c_SceneManager.PlayEffectSound("NewRecord");
			}
		}

		if (IntegrateClass.bPlay30S && IntegrateClass.nPreviewTime > 0)
		{
            int n = 30 - IntegrateClass.nPreviewTime;

            if (spritePreview && textPreview)
            {
                textPreview.Text = n.ToString();
            }
		}


        if (IntegrateClass.bFeverMode == true)
        {
            fAccumFeverTime += Time.deltaTime;
            if (fAccumFeverTime >= 10.0f)
            {
                IntegrateClass.bFeverMode = false;
                fAccumFeverTime = 0.0f;

                NoteManager.GetInstance.SetFeverMode(false);
            }
        }

        if (bIsFeverCoolTime == true)
        {
            fAccumFeverCoolTime += Time.deltaTime;
            float fCoolTime = fItemCoolTime - fAccumFeverCoolTime;
            if (fCoolTime <= 0.0f)
            {
                bIsFeverCoolTime = false;
                fAccumFeverCoolTime = 0.0f;

                btnFever[0].gameObject.active = true;
                ApplyStarPointToFunctional();
                EffectManager.GetInstance.CreateEffectBoom3(btnFever[0].transform.position, Vector3.zero);
                EffectManager.GetInstance.CreateEffectBoom3(btnFever[0].transform.position, Vector3.zero);
                EffectManager.GetInstance.CreateEffectBoom3(btnFever[0].transform.position, Vector3.zero);
                EffectManager.GetInstance.CreateEffectBoom3(btnFever[0].transform.position, Vector3.zero);
                EffectManager.GetInstance.CreateEffectBoom3(btnFever[0].transform.position, Vector3.zero);
                textFeverTime.gameObject.active = false;
            }
            else
            {
                textFeverTime.gameObject.active = true;
                textFeverTime.Text = ((int)fCoolTime + 1).ToString();
            }
        }

        if (IntegrateClass.bAutoPlay == true && INI.DeveloperMode == false)
        {
            fAccumPerfectTime += Time.deltaTime;

            if(textAutoPerfectTime != null)
            {
                float fRemainTime = fAutoPerfectTime - fAccumPerfectTime;
                textAutoPerfectTime.Text = fRemainTime.ToString("F2");

                if (fRemainTime <= 0.0f)
                {
                    textAutoPerfectTime.text = "00:00";

					SetActiveAutoPlay(false);
                    IntegrateClass.bAutoPlay = false;
                    fAccumPerfectTime = 0.0f;
                }
            }
        }

		if (NoteManager.GetInstance.bMissionCombo == true && NoteManager.GetInstance.curPlayBeatSector.bPattern == true && nComboState != 2)
		{
            textComboCount.gameObject.active = true;
 	        textComboMission.gameObject.active = true;
            textComboCount.Text = NoteManager.GetInstance.nAccumulatedTouchPatternCount + " / " + NoteManager.GetInstance.nPerfectTotalPatternCount;

			if (nComboState == 0)
				nComboState = 1;
		}
		else if (nComboState == 0)
		{
			textComboCount.gameObject.active = false;
 	        textComboMission.gameObject.active = false;
		}
		else if (nComboState == 1)
		{
			if (NoteManager.GetInstance.nAccumulatedTouchPatternCount >= NoteManager.GetInstance.nPerfectTotalPatternCount)
			{
				IntegrateClass.iScore += NoteManager.GetInstance.nPerfectTotalPatternCount * ClassGameBalance.nScorePerOneMissionCombo;
			}

			string sScore = "+" + NoteManager.GetInstance.nPerfectTotalPatternCount * ClassGameBalance.nScorePerOneMissionCombo;
			Vector3 pos = textScore.transform.position;
			float fontSize = 20.0f;
			pos.x -= 25.0f * IntegrateClass.GetRatio().x;
			pos.y -= 35.0f * IntegrateClass.GetRatio().y;

			EffectManager.GetInstance.CreateEffectCombo(sScore, fontSize, pos);

			nComboState = 2;
		}

		if (nComboState == 2)
		{
			if (NoteManager.GetInstance.nAccumulatedTouchPatternCount >= NoteManager.GetInstance.nPerfectTotalPatternCount)
			{
				textComboCount.Text = "SUCCESS  ( +" + NoteManager.GetInstance.nPerfectTotalPatternCount * ClassGameBalance.nScorePerOneMissionCombo + " )";
			}
			else
			{
				textComboCount.Text = "FAIL";
			}
		}
	}

	void EventDelegate(ref POINTER_INFO ptr)
	{
        if (CGame.g_eGameStep != EGameStep.ePLAYGAME)
            return;

        if (ptr.targetObj == null)
            return;

        if (ptr.hitInfo.collider == null)
            return;

        if (string.IsNullOrEmpty(ptr.hitInfo.collider.name) == true)
            return;


        if (btnWait && btnWait.gameObject.active == true)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            {
                if (ptr.hitInfo.collider.name.Equals("btnWait"))
                {
                    float fx = ptr.devicePos.x - (Screen.width * 0.5f);
                    CMain.c_SceneManager.PlayEffectSound("ButtonClick");
                    PauseGame(false);
                    if (fx <= 0.0f)
                    {
                        CGame.objMainGame.Resume();
                        IntegrateClass.nReplayCount = 3;
                        CGame.objGamePlay.ReplayEffect();
                        EffectManager.GetInstance.CreateEffectBoom3(ptr.hitInfo.collider.transform.position, Vector3.zero);
                    }
                    else
                    {
                        ResetPreview(false);
                        NoteManager.GetInstance.ResetNote();
                        CGame.g_bGamePause = false;
                        CGame.objMainGame.ExitGame();
                    }
                    return;
                }
            }
        }

        if (CGame.g_bGamePause == true)
        {
            return;
        }

		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
			CMain.c_SceneManager.PlayEffectSound("ButtonClick");

			if (ptr.hitInfo.collider.name.Equals("btnPause"))
            {
				if (CGame.g_eGameStep == EGameStep.ePLAYGAME)
					CGame.objMainGame.PauseGame(true);
            }
			else if (ptr.hitInfo.collider.name.Equals("btnEnergyUp"))
            {
                if (nCurStarEnergy >= ClassGameBalance.nMaxLevelCount * ClassGameBalance.nMaxStarEnergyPerCount)
                {
                    return;
                }

                if (IntegrateClass.iPlayerStarPoint >= ClassGameBalance.StarPointPerStarEnergyCount)
                {
                    IntegrateClass.iPlayerStarPoint -= ClassGameBalance.StarPointPerStarEnergyCount;
                    nCurStarEnergy += ClassGameBalance.nMaxStarEnergyPerCount;
                    IntegrateClass.iUseStarPoint += ClassGameBalance.StarPointPerStarEnergyCount;

                    if (nCurStarEnergy > ClassGameBalance.nMaxLevelCount * ClassGameBalance.nMaxStarEnergyPerCount)
                        nCurStarEnergy = ClassGameBalance.nMaxLevelCount * ClassGameBalance.nMaxStarEnergyPerCount;

                    if (null != progressLevel)
                    {
                        progressLevel.Value = (float)nCurStarEnergy / (float)(ClassGameBalance.nMaxLevelCount * ClassGameBalance.nMaxStarEnergyPerCount);
                    }
                    if (null != textStarPoint)
                    {
                        textStarPoint.Text = IntegrateClass.iPlayerStarPoint.ToString();
                    }

                    EffectManager.GetInstance.CreateEffectBoom3(ptr.hitInfo.collider.transform.position, Vector3.zero);

                    ApplyStarPointToFunctional();
                }
                else
                {
                    NotEnoughStar1.gameObject.active = true;
                }
			}
            else if (ptr.hitInfo.collider.name.Equals("btnFever_0"))
            {
                if (IntegrateClass.bFeverMode == true)
                    return;
                if (nMyLeftFeverCount <= 0)
                    return;
				if (CGame.g_eGameStep != EGameStep.ePLAYGAME)
					return;

                if (IntegrateClass.iPlayerStarPoint >= ClassGameBalance.StarPointPerFeverCount)
                {
                    IntegrateClass.iPlayerStarPoint -= ClassGameBalance.StarPointPerFeverCount;
                    IntegrateClass.iUseStarPoint += ClassGameBalance.StarPointPerFeverCount;
                    if (null != textStarPoint)
                    {
                        textStarPoint.Text = IntegrateClass.iPlayerStarPoint.ToString();
                    }

                    CMain.c_SceneManager.PlayEffectSound("Fever");
                    IntegrateClass.bFeverMode = true;
                    NoteManager.GetInstance.SetFeverMode(IntegrateClass.bFeverMode);
                    fAccumFeverTime = 0.0f;
                    fAccumFeverCoolTime = 0.0f;
                    btnFever[0].SetControlState(EZUIButton.CONTROL_STATE.DISABLED);
                    bIsFeverCoolTime = true;
                    EffectManager.GetInstance.CreateEffectBoom3(ptr.hitInfo.collider.transform.position, Vector3.zero);
                }
                else
                {
                    NotEnoughStar2.gameObject.active = true;
                }
            }
            else if (ptr.hitInfo.collider.name.Equals("btnPerfect"))
            {
				SetActiveAutoPlay(true);
                fAccumPerfectTime = 0.0f;
                IntegrateClass.bAutoPlay = true;
                btnPerfect.gameObject.active = false;
                bDidUseAutoPerfect = true;
                EffectManager.GetInstance.CreateEffectBoom3(ptr.hitInfo.collider.transform.position, Vector3.zero);
            }

		}
	}

	public void CalcTotalScore(int nScore, Vector3 vPos, int nNoteType, bool bPattern)
	{
		if (nScore > 0 && nScore <= 4)
        {
			nScore = 4;
			nScore = ClassGameBalance.NoteScore[IntegrateClass.nDifficulty, nScore - 1];
		}
		else
        {
			Debug.LogError("Score cannot be 0 !! " + nScore);
		}
		nCalcCombo++;

		nScore = (int)(nScore * ClassGameBalance.vBonusScoreRate.y);

		if (nCalcCombo % 10 == 0)
		{
			nScore *= 2;
		}

		nCalcScore += nScore;
	}

	public void SetScore(int nScore, Vector3 vPos, bool bPattern)
	{
		if (nScore == 0)
			return;

		SetStarEnergy(nScore);

		if (nScore == 1)
		{
			nCombo = 0;
			IntegrateClass.nMissCount++;
			if (textInfoCombo)
			{
				textInfoCombo.Text = "COMBO " + nCombo;
			}

			if (NoteManager.GetInstance.curPlayBeatSector.bPattern == true)
			{
				NoteManager.GetInstance.bMissionCombo = false;
			}

            CGame.objMainGame.SetAnimationMiss();
		}
        else
        {

		    if (nScore == 2)
		    {
			    IntegrateClass.nBadCount++;
            }
		    else if (nScore == 3)
		    {
            	IntegrateClass.nGoodCount++;
            }
		    else if (nScore == 4)
		    {
			    IntegrateClass.nPerfectCount++;
		    }

		    if (nScore > 0 && nScore <= 4)
		    {
			    nScore = ClassGameBalance.NoteScore[IntegrateClass.nDifficulty, nScore - 1];
		    }
		    else
		    {
			    Debug.LogError("Score cannot be 0 !! " + nScore);
		    }

		    nHitCount++;
		    nCombo++;

		    if (IntegrateClass.bFeverMode == true)
		    {
			    IntegrateClass.nFeverCount++;
		    }

            if (nCurStarEnergy >= ClassGameBalance.nMaxStarEnergyPerCount * 6)
		    {
                nScore = (int)(nScore * ClassGameBalance.vBonusScoreRate.z);
            }
		    else if (nCurStarEnergy >= ClassGameBalance.nMaxStarEnergyPerCount * 3)
		    {
			    nScore = (int)(nScore * ClassGameBalance.vBonusScoreRate.y);
		    }
		    else
		    {
			    nScore = (int)(nScore * ClassGameBalance.vBonusScoreRate.x);
		    }
					
		    if (nCombo % 10 == 0)
		    {
			    nScore *= 2;

			    string sCombo = nCombo + " COMBO X2";
			    vPos.y -= 10.0f * IntegrateClass.GetRatio().y;
			    EffectManager.GetInstance.CreateEffectCombo(sCombo, 18.0f, vPos);
		    }
				
		    if (nCombo > IntegrateClass.nMaxComboCount)
		    {
			    IntegrateClass.nMaxComboCount = nCombo;
		    }

		    if (textInfoCombo)
		    {
			    textInfoCombo.Text = "COMBO " + nCombo;
		    }

		    if (IntegrateClass.bFeverMode == true)
		    {
			    nScore *= 3;

			    string sFever = "FEVER X3";
			    vPos.y += 50.0f * IntegrateClass.GetRatio().y;
			    EffectManager.GetInstance.CreateEffectCombo(sFever, 18.0f, vPos);
			
			    Instantiate(CMain.c_SceneManager.g_goFever, new Vector3(UnityEngine.Random.Range(-2.0f, 2.0f), 0.05f, UnityEngine.Random.Range(2.0f, 5.0f)), Quaternion.Euler(0f, 0f, 0f));
		    }

		    IntegrateClass.iScore += nScore;

		    if (null != textScore)
		    {
			    textScore.Text = IntegrateClass.iScore.ToString();
		    }

		    string sScore = "+" + nScore;
		    Vector3 pos = textScore.transform.position;
		    float fontSize = 20.0f;
		    pos.x -= 25.0f * IntegrateClass.GetRatio().x;
		    pos.y -= 35.0f * IntegrateClass.GetRatio().y;

		    EffectManager.GetInstance.CreateEffectCombo(sScore, fontSize, pos);
		}
	}

	private void SetStarEnergy(int nScore)
	{
        if (nCurStarEnergy >= ClassGameBalance.nMaxStarEnergyPerCount * 6)
		{
			int index = nScore - 1;
			if (index >= 0 && index < 4)
			{
				nCurStarEnergy += ClassGameBalance.AddStarEnergyHard[index];
			}
		}
        else if (nCurStarEnergy >= ClassGameBalance.nMaxStarEnergyPerCount * 3)
		{
            int index = nScore - 1;
			if (index >= 0 && index < 4)
			{
				nCurStarEnergy += ClassGameBalance.AddStarEnergyNormal[index];
			}
		}
		else
		{
			int index = nScore - 1;
			if (index >= 0 && index < 4)
			{
				nCurStarEnergy += ClassGameBalance.AddStarEnergyEasy[index];
			}
		}


		if (nCurStarEnergy < 0)
			nCurStarEnergy = 0;

		if (nCurStarEnergy > ClassGameBalance.nMaxLevelCount * ClassGameBalance.nMaxStarEnergyPerCount)
			nCurStarEnergy = ClassGameBalance.nMaxLevelCount * ClassGameBalance.nMaxStarEnergyPerCount;

        nCurStarEnergyCount = nCurStarEnergy / ClassGameBalance.nMaxStarEnergyPerCount;

		if (null != progressLevel)
        {
            progressLevel.Value = (float)nCurStarEnergy / (float)(ClassGameBalance.nMaxLevelCount * ClassGameBalance.nMaxStarEnergyPerCount);
        }
	}

	public void CheckLevel()
	{
		DifficultyMode level;

		if (nCurStarEnergy >= ClassGameBalance.nMaxStarEnergyPerCount * 6)
		{
			level = DifficultyMode.Hard;
		}
		else if (nCurStarEnergy >= ClassGameBalance.nMaxStarEnergyPerCount * 3)
		{
			level = DifficultyMode.Normal;
		}
		else
		{
			level = DifficultyMode.Easy;
        }

        if (IntegrateClass.difficultyMode != level)
        {
            if (level > IntegrateClass.difficultyMode)
            {
                CMain.c_SceneManager.PlayEffectSound("LevelUp");
                EffectManager.GetInstance.CreateEffectLevel((int)level, Vector3.zero);
            }
            else
            {
                CMain.c_SceneManager.PlayEffectSound("LevelDown");
                EffectManager.GetInstance.CreateEffectLevel(0, Vector3.zero);
                CGame.objMainGame.SetAnimationMiss();

                if (INI.UseVibrate == 1)
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        Handheld.Vibrate();
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        Handheld.Vibrate();
                    }
                }
            }

            IntegrateClass.difficultyMode = level;
            SetLevelText();
        }
	}

	private void SetLevelText()
	{
		if (null != spriteLevel)
		{
			float fWidth = spriteLevel.width;
			float fxOffset = ((int)IntegrateClass.difficultyMode * fWidth) - fWidth;
			spriteLevel.PlayAnim(IntegrateClass.difficultyMode.ToString());
			Vector3 vOffset = spriteLevel.transform.localPosition;
			vOffset.x = vSpriteLevel.x + fxOffset;
            vOffset.y = vSpriteLevel.y * fRatioY;
			spriteLevel.transform.localPosition = vOffset;
		}
	}

	public void SetGameState(EGameStep nState)
	{
        CGame.g_eGameStep = nState;

		if (nState == EGameStep.eREADY)
		{
			ReadyGame();
		}
		else if (nState == EGameStep.ePLAYGAME)
		{
            StartGame();
		}
	}

	public void ReadyGame()
	{
		ResetPreview(IntegrateClass.bPlay30S);
	}

	public void StartGame()
	{
		if (helpEnergy)
			helpEnergy.active = false;
		if (helpFever)
			helpFever.active = false;
		if (helpPause)
			helpPause.active = false;	
	}

	public void PauseGame(bool bPause)
	{
        if (btnWait)
        {
            btnWait.gameObject.active = bPause;
        }
	}

	public void ResetPreview(bool bShow)
	{
		if (null != spritePreview)
		{
			IntegrateClass.nPreviewTime = 0;

			spritePreview.gameObject.SetActiveRecursively(bShow);
			spritePreview.transform.localScale = new Vector3(fRatioY, fRatioY, 1.0f);

			float fxPos = -(Screen.width / 2) + (spritePreview.width / 2);
			float fyPos = -(Screen.height / 2) + (spritePreview.height / 2);

			fxPos += (spritePreview.width * spritePreview.transform.localScale.x - spritePreview.width) / 2;
			fyPos += (spritePreview.height * spritePreview.transform.localScale.y - spritePreview.height) / 2;

			spritePreview.transform.position = new Vector3(fxPos, fyPos, 1.0f);

			Transform tf = spritePreview.gameObject.transform.FindChild("textPreView");
			if (tf)
			{
				textPreview = tf.GetComponent<SpriteText>();
				if (textPreview)
				{
					textPreview.Text = "30";
				}
			}
		}
	}

	public void EndPlay()
	{
		fAccumFeverTime = 0.0f;
        fAccumPerfectTime = 0.0f;

		IntegrateClass.bFeverMode = false;
		SetActiveAutoPlay(false);

		if (NoteManager.GetInstance.bMissionCombo == true && NoteManager.GetInstance.curPlayBeatSector.bPattern == true && nComboState == 1)
		{
			if (NoteManager.GetInstance.nAccumulatedTouchPatternCount >= NoteManager.GetInstance.nPerfectTotalPatternCount)
			{
				textComboCount.Text = "SUCCESS  ( +" + NoteManager.GetInstance.nPerfectTotalPatternCount * ClassGameBalance.nScorePerOneMissionCombo + " )";

				IntegrateClass.iScore += NoteManager.GetInstance.nPerfectTotalPatternCount * ClassGameBalance.nScorePerOneMissionCombo;
				if (null != textScore)
				{
					textScore.Text = IntegrateClass.iScore.ToString();
				}

				string sScore = "+" + NoteManager.GetInstance.nPerfectTotalPatternCount * ClassGameBalance.nScorePerOneMissionCombo;
				Vector3 pos = textScore.transform.position;
				float fontSize = 20.0f;
				pos.x -= 25.0f * IntegrateClass.GetRatio().x;
				pos.y -= 35.0f * IntegrateClass.GetRatio().y;

				EffectManager.GetInstance.CreateEffectCombo(sScore, fontSize, pos);
			}
			else
			{
				textComboCount.Text = "FAIL";
			}
		}

		if (NoteManager.GetInstance.nAccumulatedTouchPatternCount >= NoteManager.GetInstance.nPerfectTotalPatternCount)
		{
			IntegrateClass.bComboMission = true;
		}
		else
		{
			IntegrateClass.bComboMission = false;
		}

		float fScoreMax = NoteManager.GetInstance.nTotalNoteCount * (30.0f/IntegrateClass.GetAudioSource.clip.length) * 3.0f * ClassGameBalance.NoteScore[IntegrateClass.nDifficulty,3];
		NoteManager.GetInstance.nTotalNoteCount = 0;
		nCalcScore += (int)fScoreMax + NoteManager.GetInstance.nPerfectTotalPatternCount * ClassGameBalance.nScorePerOneMissionCombo;
		float fRatio = (float)IntegrateClass.iScore / (float)nCalcScore;

		int i = 0;
		int gradeIndex = 0;
		for (i = 0; i < 5; i++)
		{
			if (fRatio * 100.0f < ClassGameBalance.Grade[IntegrateClass.nDifficulty,i])
			{
				gradeIndex = Mathf.Max(i - 1, 0);
				break;
			}
		}		
		if (i == 5)
		{
			gradeIndex = 4;
		}

		if (gradeIndex >= 2 && gradeIndex <= 4)
		{
			CMain.c_SceneManager.PlayEffectSound("GameSuccess");
		}
		else
		{
			CMain.c_SceneManager.PlayEffectSound("GameSuccess");
		}

        IntegrateClass.iAddExp = (int)(ClassGameBalance.Exp[IntegrateClass.nDifficulty] * fRatio);
        IntegrateClass.iAddStarPoint = (int)(ClassGameBalance.Exp[IntegrateClass.nDifficulty] * fRatio);
        IntegrateClass.iAddGiftPoint = (int)(ClassGameBalance.Exp[IntegrateClass.nDifficulty] * fRatio);
        IntegrateClass.iGrade = gradeIndex + (IntegrateClass.nDifficulty*5);

        IntegrateClass.iPlayerLevel = InfoPlayer.g_iMyLevel;
        IntegrateClass.iPlayerGiftPoint = InfoPlayer.g_iMyGiftPoint;

		int iLevelNeedExp = 1000;
		int iLevelNeedGiftPoint = 1000;
        iLevelNeedExp = ClassGameBalance.iTableExp[IntegrateClass.iPlayerLevel - 1];

        if (InfoPlayer.g_iMyExp + IntegrateClass.iAddExp >= iLevelNeedExp)
        {
            IntegrateClass.iPlayerExp = InfoPlayer.g_iMyExp + IntegrateClass.iAddExp - iLevelNeedExp;
            IntegrateClass.iPlayerLevel++;
            IntegrateClass.bPlayerLevelUp = true;
            InfoPlayer.g_sMyTitle = ClassGameBalance.sTableTitle[IntegrateClass.iPlayerLevel - 1];
        }
        else
        {
            IntegrateClass.bPlayerLevelUp = false;
            IntegrateClass.iPlayerExp = InfoPlayer.g_iMyExp + IntegrateClass.iAddExp;
        }

        iLevelNeedGiftPoint = ClassGameBalance.iTableNeedGiftPoint[IntegrateClass.iPlayerLevel - 1];

        InfoPlayer.g_sMyTitle = ClassGameBalance.sTableTitle[IntegrateClass.iPlayerLevel - 1];

        IntegrateClass.iPlayerGiftPoint += IntegrateClass.iAddGiftPoint;
        IntegrateClass.iPlayerGiftPoint = Mathf.Min(IntegrateClass.iPlayerGiftPoint, iLevelNeedGiftPoint);

        IntegrateClass.bPlayerGiftPointFull = false;

        if (IntegrateClass.iPlayerGiftPoint >= iLevelNeedGiftPoint)
        {
            IntegrateClass.bPlayerGiftPointFull = true;
        }

		if (null != spriteGrade)
		{
			spriteGrade.PlayAnim(gradeIndex.ToString());
		}

		if (null != textResultScore)
		{
			textResultScore.Text = IntegrateClass.iScore.ToString();
		}

        IntegrateClass.bPlayerNewRecord = false;
        IntegrateClass.bMusicFirstPlay = false;
        bool bAlreadyPlay = false;
        SPlayData sAlreadyPlayData = new SPlayData();
        for (i = 0; i < InfoPlayer.g_arrPlayList.Count; ++i)
        {
            SPlayData pData = InfoPlayer.g_arrPlayList[i];
            if (pData.Id == IntegrateClass.iMySelectMusicID)
            {
                bAlreadyPlay = true;
                sAlreadyPlayData = pData;
                if (IntegrateClass.iScore > pData.Score)
                {
                    IntegrateClass.bPlayerNewRecord = true;
                    pData.Score = IntegrateClass.iScore;
                    pData.Grade = IntegrateClass.iGrade;
                    pData.GradeDifficulty = IntegrateClass.nLevel;
                    pData.Perfect = IntegrateClass.nPerfectCount;
                    pData.Good = IntegrateClass.nGoodCount;
                    pData.Bad = IntegrateClass.nBadCount;
                    pData.Miss = IntegrateClass.nMissCount;
                    pData.Fever = IntegrateClass.nFeverCount;
                    pData.MaxCombo = IntegrateClass.nMaxComboCount;
                    pData.UpdateTime = DateTime.Now.ToString();
                    BribevelPlusManager.g_BribevelPlus.BribevelPlus_updateMyScore(IntegrateClass.iScore, IntegrateClass.selectedMusicData.iLeaderboard, "KOREA");
                    BribevelPlusManager.g_BribevelPlus.BribevelPlus_updateMyScore(IntegrateClass.iScore, INI.iTotalLeaderboard, "KOREA");
                }
                break;
            }
        }
        if (!bAlreadyPlay)
        {
            SPlayData sNewData = new SPlayData();
            sNewData.Id = IntegrateClass.iMySelectMusicID;
            sNewData.Score = IntegrateClass.iScore;
            sNewData.Grade = IntegrateClass.iGrade;
            sNewData.GradeDifficulty = IntegrateClass.nLevel;
            sNewData.GradeCollection = 0;
            sNewData.Perfect = IntegrateClass.nPerfectCount;
            sNewData.Good = IntegrateClass.nGoodCount;
            sNewData.Bad = IntegrateClass.nBadCount;
            sNewData.Miss = IntegrateClass.nMissCount;
            sNewData.Fever = IntegrateClass.nFeverCount;
            sNewData.MaxCombo = IntegrateClass.nMaxComboCount;
            sNewData.UpdateTime = DateTime.Now.ToString();
            InfoPlayer.g_arrPlayList.Add(sNewData);
            sAlreadyPlayData = sNewData;
            BribevelPlusManager.g_BribevelPlus.BribevelPlus_updateMyScore(IntegrateClass.iScore, IntegrateClass.selectedMusicData.iLeaderboard, "KOREA");
            BribevelPlusManager.g_BribevelPlus.BribevelPlus_updateMyScore(IntegrateClass.iScore, INI.iTotalLeaderboard, "KOREA");
            IntegrateClass.bMusicFirstPlay = true;
        }

        IntegrateClass.iGradeCollection = sAlreadyPlayData.GradeCollection;
        IntegrateClass.bPlayerGetBadge = false;

        if (IntegrateClass.iGrade == (int)EGrade.S || IntegrateClass.iGrade == (int)EGrade.NOT_S_FINISH || IntegrateClass.iGrade == (int)EGrade.RETURN_S_FINISH || IntegrateClass.iGrade == (int)EGrade.LEFT_S_FINISH || IntegrateClass.iGrade == (int)EGrade.REASON_S_FINISH)
        {
            IntegrateClass.iGradeCollection++;
            IntegrateClass.bPlayerGetBadge = true;
            sAlreadyPlayData.GradeCollection = IntegrateClass.iGradeCollection;
        }

        SendStarPointResult();

        SendResult();

        InfoPlayer.g_iMyLevel = IntegrateClass.iPlayerLevel;
        InfoPlayer.g_iMyExp = IntegrateClass.iPlayerExp;
        InfoPlayer.g_iMyGiftPoint = IntegrateClass.iPlayerGiftPoint;


		Vector3 vTo = new Vector3(resultObject.transform.position.x - 1000.0f, resultObject.transform.position.y, resultObject.transform.position.z);
		AnimatePosition.Do(resultObject, EZAnimation.ANIM_MODE.To, vTo, EZAnimation.sinusOutIn, 3.0f, 0.0f, null, null);
	}

	public void SendStarPointResult()
    {
        bool bReSetItem = false;
        if (bDidUseAutoPerfect == true)
        {
            if (cMyCharItem_AutoPerfect.product.nCount > 0)
            {
                --cMyCharItem_AutoPerfect.MyCount;
                bReSetItem = true;
            }
        }

        if (bReSetItem == true)
        {
            CMain.c_SceneManager.Save_MyItem(false);
        }

        string sData = string.Empty;

        int iAfterAlCount = InfoPlayer.g_iMyMusicPoint;
        int iAddDefaultPoint = 0;
        string sTitle = IntegrateClass.selectedMusicData.Title;

        int buyIndex = 0;
        if (IntegrateClass.selectedMusicData.Product_Type.Equals("NONCONSUMABLE"))
        {
            buyIndex = IntegrateClass.selectedMusicData.Product_NonCom;
        }
        else
        {
            buyIndex = IntegrateClass.selectedMusicData.Product_Com;
        }

        // 내가 이곡을 현금으로 구매 완료한 직후 이다?
        if (IntegrateClass.bBuyConsumablePlay == true)
        {
            if (IntegrateClass.selectedMusicData.bSale == true)
            {
                iAddDefaultPoint = IntegrateClass.selectedMusicData.iSaleMusicPoint;
            }
            else
            {
                iAddDefaultPoint = IntegrateClass.selectedMusicData.iMusicPoint;
            }
            iAfterAlCount += iAddDefaultPoint;
            buyIndex = IntegrateClass.selectedMusicData.Product_Com;
        }

        if (IntegrateClass.iUseStarPoint > 0)
        {
            int iStarcalc = 0;
            int iCalc = InfoPlayer.g_iMyStarPoint - IntegrateClass.iUseStarPoint;
            if (iCalc <= 0)
            {
                iStarcalc = -InfoPlayer.g_iMyStarPoint + IntegrateClass.iAddStarPoint;
                IntegrateClass.iPlayerStarPoint = IntegrateClass.iAddStarPoint;
                sData = "USEGAME_" + InfoPlayer.g_iMyStarPoint + "_" + IntegrateClass.iUseStarPoint + "_" + IntegrateClass.iAddStarPoint + "_" + IntegrateClass.iPlayerStarPoint + "_" + iAfterAlCount + "_" + iAddDefaultPoint + "_" + buyIndex + "_" + sTitle;
                BribevelPlusManager.g_BribevelPlus.BribevelPlus_starPoint(CMain.c_SceneManager.gameObject, iStarcalc, sData);
            }
            else
            {
                iStarcalc = -IntegrateClass.iUseStarPoint + IntegrateClass.iAddStarPoint;
                IntegrateClass.iPlayerStarPoint = InfoPlayer.g_iMyStarPoint + iStarcalc;
                sData = "USEGAME_" + InfoPlayer.g_iMyStarPoint + "_" + IntegrateClass.iUseStarPoint + "_" + IntegrateClass.iAddStarPoint + "_" + IntegrateClass.iPlayerStarPoint + "_" + iAfterAlCount + "_" + iAddDefaultPoint + "_" + buyIndex + "_" + sTitle;
                BribevelPlusManager.g_BribevelPlus.BribevelPlus_starPoint(CMain.c_SceneManager.gameObject, iStarcalc, sData);
            }
        }
        else if (IntegrateClass.iAddStarPoint > 0)
        {
            IntegrateClass.iPlayerStarPoint = InfoPlayer.g_iMyStarPoint + IntegrateClass.iAddStarPoint;
            sData = "USEGAME_" + InfoPlayer.g_iMyStarPoint + "_" + IntegrateClass.iUseStarPoint + "_" + IntegrateClass.iAddStarPoint + "_" + IntegrateClass.iPlayerStarPoint + "_" + iAfterAlCount + "_" + iAddDefaultPoint + "_" + buyIndex + "_" + sTitle;
            BribevelPlusManager.g_BribevelPlus.BribevelPlus_starPoint(CMain.c_SceneManager.gameObject, IntegrateClass.iAddStarPoint, sData);
        }
        InfoPlayer.g_iMyStarPoint = IntegrateClass.iPlayerStarPoint;
    }

	private void SendResult()
	{
		if (IntegrateClass.iMySelectMusicID == 0)
        {

        }
		else
		{
			string hash = DownManager.SHA(InfoPlayer.g_MemberID + INI.HashKey);

			string sPlatForm = "PC";
#if UNITY_ANDROID
			sPlatForm = "AND";
#else
			sPlatForm = "IOS";
#endif
			WWWForm form = new WWWForm();

			form.AddField("platform", sPlatForm);
			form.AddField("hash", hash);
			form.AddField("id", InfoPlayer.g_MemberID);
			form.AddField("muid", IntegrateClass.iMySelectMusicID);
			form.AddField("title", InfoPlayer.g_sMyTitle);
			form.AddField("score", IntegrateClass.iScore);
			form.AddField("grade", IntegrateClass.iGrade);
			form.AddField("grade_difficulty", IntegrateClass.nLevel);
			form.AddField("gradecollection", IntegrateClass.iGradeCollection);
			form.AddField("perfect", IntegrateClass.nPerfectCount);
			form.AddField("good", IntegrateClass.nGoodCount);
			form.AddField("bad", IntegrateClass.nBadCount);
			form.AddField("miss", IntegrateClass.nMissCount);
			form.AddField("fever", IntegrateClass.nFeverCount);
			form.AddField("maxcombo", IntegrateClass.nMaxComboCount);
			form.AddField("level", IntegrateClass.iPlayerLevel);
			form.AddField("exp", IntegrateClass.iPlayerExp);
			form.AddField("addstar", IntegrateClass.iAddStarPoint);
            form.AddField("usestar", IntegrateClass.iUseStarPoint);
			form.AddField("giftpoint", IntegrateClass.iPlayerGiftPoint);
			form.AddField("giftcount", InfoPlayer.g_iMyGiftCount);
			form.AddField("loginkey", InfoPlayer.g_sLoginAuthAccessKey);

			DownManager.Add(EDownManagerType.PHP, INI.ConnectDBPath + "Result.php", form, false, gameObject, "PHPDidGameResult");
		}

	}

    public void PHPDidGameResult(CDownManagerItem item)
    {
        string sRecv = (string)item.objDownloaded;
		
		IntegrateClass.nResultSave = 1;
    }

	void OnDestroy()
	{
        Resources.UnloadUnusedAssets();
        GC.Collect();
	}
}
