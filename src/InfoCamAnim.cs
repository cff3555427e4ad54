using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton list of camera animations, read once from the Resources text table
/// TextTable/InfoCamAnim.
/// </summary>
public class InfoCamAnim
{
    //---------------------------------------------------------------------------
    // 필요한 변수 정의하기
    //---------------------------------------------------------------------------
    public class SInfoCamAni
    {
        public int id;					// id
        public string sName;				// 이름
        public string sDescription;			// 설명
        public string sPath;				// 경로
    }

    //---------------------------------------------------------------------------
    // 데이터 선언하기
    //---------------------------------------------------------------------------
    private TextAsset g_TextTable;		// 이펙트 목록
    public List<SInfoCamAni> g_DataList;	// 데이터 목록

    private int g_TotalCount;		// 총 데이터 수
    private int g_ContentsCount;		// 내부 정보 개수
    private bool g_bDidInit;		// 초기화 여부
    //-----------------------------------------------------------------------------
    // 생성자
    //-----------------------------------------------------------------------------
    private InfoCamAnim() {}
    //-----------------------------------------------------------------------------
    // 싱글턴 사용을 위한 기본 선언
    //-----------------------------------------------------------------------------
    private static InfoCamAnim instance = null;
    private static readonly object padlock = new object();

    public static InfoCamAnim GetInstance
    {
        get
        {
            // The lock lets only one instance be created even when several threads ask at once.
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new InfoCamAnim();
                }
                return instance;
            }
        }
    }
    //-----------------------------------------------------------------------------
    // 초기값으로 리셋하기
    //-----------------------------------------------------------------------------
    public void Init()
    {
        if (g_bDidInit)					// 초기화가 되었다면
        {
            return;					// 종료하기
        }
        int iTemp = 2;
        //로드

        g_DataList = new List<SInfoCamAni>();	// 목록 생성
        g_DataList.Clear();				// 목록 초기화
        g_TextTable = Resources.Load("TextTable/InfoCamAnim") as TextAsset;
        // A missing table returns with an empty list and g_bDidInit still false, so a later Init
        // tries again.
        if (!g_TextTable)						// 로딩이 안되었다면
        {
            return;						// 종료하기
        }
        string[] arrInfoData = InfoTableHelper.SplitInfo(g_TextTable.text);	// 정보 나누기

        // Field 0 is the row count and field 1 the fields per row; rows start at field 2.
        g_TotalCount = System.Convert.ToInt32(arrInfoData[0]);			// 데이터 수 구하기
        g_ContentsCount = System.Convert.ToInt32(arrInfoData[1]);			// 내부 정보수 구하기

        // Each row always takes four fields in the order id, name, path, description. With a count
        // of 2 the rows use fields 2 to 9.
        for (int i = 0; i < g_TotalCount; ++i)						// 총 정보수 만큼
        {
            SInfoCamAni pInfoData = new SInfoCamAni();			// 구조체 생성하기
            pInfoData.id = System.Convert.ToInt32(arrInfoData[iTemp++]);		// id 적용하기
            pInfoData.sName = arrInfoData[iTemp++];			// 이름 적용하기
            pInfoData.sPath = arrInfoData[iTemp++];			// 경로 적용하기
            pInfoData.sDescription = arrInfoData[iTemp++];		// 설명 적용하기
            g_DataList.Add(pInfoData);					// 목록에 추가하기
        }

        g_bDidInit = true;
    }
}
