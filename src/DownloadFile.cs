/*
 * Runs a queue of file downloads and a set of server requests for one game object. UpdateDownload
 * handles only the head of g_DownloadList on each run. It reads the file from the local cache
 * under INI.FilePath unless the entry is forced, and otherwise fetches it from a folder under
 * INI.ConnectFTPPath chosen by type. It then caches image files, calls the entry's named callback
 * through SendMessage and removes the entry. The music bundle coroutine and the map and animation
 * bundle coroutine keep their requests in g_www_Asset and g_www_Ani, whose progress the two ratio
 * getters report. The PHP coroutines post forms signed with DownManager.SHA of an id plus
 * INI.HashKey and pass the trimmed replies to other singletons. They share g_www and
 * g_bWaitComplete with the queue, so while one of them runs the queue makes no progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

//---------------------------------------------------------------------------
//
// 파일 다운로드와 파일을 다운로드 받고 받은 파일로 부터 정보를
// 얻어 넘겨주는 역활은 하는 핵심 클래스이다./////////////////////////////////
//---------------------------------------------------------------------------

//---------------------------------------------------------------------------
public class DownloadFile : MonoBehaviour
{
    /// <summary>
    /// One queued request. sCallFunction names a method that SendMessage calls on this GameObject,
    /// with sInformation as its argument, once the file is ready.
    /// </summary>
    public class SInfoDown
    {
        public bool bBribeVel;
        /// <summary>
        /// When true, the local cache is skipped and the file is always requested from the server,
        /// and the reply then overwrites the cached copy.
        /// </summary>
        public bool bForce;
        /// <summary>
        /// Names the cache file and is the key for duplicate checks in Download; for
        /// eTexture_BribeVel it is used as the whole request URL.
        /// </summary>
        public string sFileName;
        public string sCallFunction;
        /// <summary>
        /// Chooses the server folder in UpdateDownload, and whether the result is checked as a
        /// texture and written to the cache.
        /// </summary>
        public EDownloadType eType;
        /// <summary>
        /// Passed as the single argument of the SendMessage callback; DownloadMusicTexture and
        /// DownloadFriendTexture take it as sName.
        /// </summary>
        public string sInformation;

    }
    //---------------------------------------------------------------------------
    // 데이터 선언
    //---------------------------------------------------------------------------
    public WWW g_www;      // WWW 처리에 사용하는 변수///////////////////////////////////////////////////////////////////
    /// <summary>
    /// Holds the music bundle request from itorDownloadBundle until UnLoadAssetbundle disposes it;
    /// GetBundleDownRatio reads its progress meanwhile.
    /// </summary>
    public WWW g_www_Asset;      // WWW 처리에 사용하는 변수///////////////////////////////////////////////////////////////////
    /// <summary>
    /// Used first for the map bundle request and then for the animation bundle request; the loaded
    /// animation bundle stays here until the next UnloadAniBundle.
    /// </summary>
    public WWW g_www_Ani;

    public WWW g_www_Tutorial;
    /// <summary>
    /// First-in, first-out queue: entries are added at the end by Download and removed at index 0
    /// by UpdateDownload. Download refuses new entries once it holds four.
    /// </summary>
    public List<SInfoDown> g_DownloadList;  // 다운로드 저장
    /// <summary>
    /// Set to 0 when a transfer starts or fails and to 1 when it ends. The two ratio getters
    /// overwrite it with live progress, so it holds whichever of these was written last.
    /// </summary>
    public float g_fDownRatio;		// 다운로드 진행 상태
    /// <summary>
    /// True while a request is in flight. UpdateDownload returns at once while it is set, and the
    /// user data, music table and play list coroutines also set it.
    /// </summary>
    public bool g_bWaitComplete;			// 기다리기
    public bool g_bActive;			// 준비상태
    /// <summary>
    /// Trimmed music table text from the last successful itorAccessPhp_DownloadMusicTable run.
    /// </summary>
    public string g_sTable;       // 데이터 문자열
    /// <summary>
    /// Set by UpdateDownload when a queued request fails, and cleared only by Init. While it is
    /// true, UpdateDownload writes no cache files.
    /// </summary>
    public bool g_bDownloadFailed;
    public GameObject g_ObjTutorial;
    public bool g_bGameInfo;
    //--------------------------------------------------------------------------------
    //기본값 초기화
    //--------------------------------------------------------------------------------
    public void Init()
    {
        // Init must run before Download or UpdateDownload, because the queue list is created only
        // here (and in itorDownloadBundle).
        g_fDownRatio = 0.0f;				// 초기화
        // UpdateDownload does nothing while this is false; Init is the only place that sets it.
        g_bActive = true;					// 활성화하기
        g_bWaitComplete = false;				// 끝나기 대기하기
        g_bDownloadFailed = false;

        g_DownloadList = new List<SInfoDown>();	// 목록 생성
        g_DownloadList.Clear();					// 목록 초기화
    }
    //--------------------------------------------------------------------------------
    // 업데이트하기
    //--------------------------------------------------------------------------------
    public IEnumerator UpdateDownload()
    {
        // Each run handles at most the head entry and finishes, so the queue drains only if this
        // coroutine is started again for each entry.
        if (!g_bActive)						// 비활성화되었다면
        {
            yield break;						// 끝내기
        }
        if (g_bWaitComplete)						// 대기하기 상태라면
        {
            yield break;						// 끝내기
        }
        if (g_DownloadList.Count > 0)					// 목록이 크다면
        {
            // Set before the first yield, so a second run that starts while this one waits on the
            // network returns at the check above.
            g_bWaitComplete = true;					// 대기하기

            string sFileLocation = INI.FilePath;
            // Cleared when the file comes from the local cache, so that a file read from disk is
            // not written back.
            bool bWriteData = true;

            if (!Directory.Exists(sFileLocation))
            {
                Directory.CreateDirectory(sFileLocation);
            }

            // Always the head entry, because entries leave the list only through DeleteList(0).
            SInfoDown pInfo = g_DownloadList[0];			// 파일 정보 가져오기
            if (pInfo != null)
            {
                if (pInfo.bForce == false)
                {
                    g_fDownRatio = 0.0f;
                    if (File.Exists(sFileLocation + "/" + pInfo.sFileName))
                    {
                        bWriteData = false;
                        g_www = new WWW("file://" + sFileLocation + "/" + pInfo.sFileName);
                        yield return g_www;
                    }
                    else
                    {
                        // Maps the type to a URL. eTexture_BribeVel uses sFileName as is; the
                        // others prefix INI.ConnectFTPPath and a folder. Example: eTextureIMG with
                        // "a.png" requests INI.ConnectFTPPath + "img/album/a.png".
                        if(pInfo.eType == EDownloadType.eTexture_BribeVel)
                        {
                            g_www = new WWW(pInfo.sFileName);
                        }
                        else if (pInfo.eType == EDownloadType.eText)
                        {
                            g_www = new WWW(INI.ConnectFTPPath + "info/" + pInfo.sFileName);
                        }
                        else if (pInfo.eType == EDownloadType.eTextureIMG)
                        {
                            g_www = new WWW(INI.ConnectFTPPath + "img/album/" + pInfo.sFileName);
                        }
                        else if (pInfo.eType == EDownloadType.eSystemIMG)
                        {
                            g_www = new WWW(INI.ConnectFTPPath + "img/system/" + pInfo.sFileName);
                        }
                        yield return g_www;
                    }
                }
                else
                {
                    // A forced entry uses the same type-to-URL mapping without looking at the
                    // cache; bWriteData stays true, so a good image result overwrites the cached
                    // file.
                    if (pInfo.eType == EDownloadType.eTexture_BribeVel)
                    {
                        g_www = new WWW(pInfo.sFileName);
                    }
                    else if (pInfo.eType == EDownloadType.eText)
                    {
                        g_www = new WWW(INI.ConnectFTPPath + "info/" + pInfo.sFileName);
                    }
                    else if (pInfo.eType == EDownloadType.eTextureIMG)
                    {
                        g_www = new WWW(INI.ConnectFTPPath + "img/album/" + pInfo.sFileName);
                    }
                    else if (pInfo.eType == EDownloadType.eSystemIMG)
                    {
                        g_www = new WWW(INI.ConnectFTPPath + "img/system/" + pInfo.sFileName);
                    }
                    yield return g_www;				// 응답 기다리기
                }
                if (g_www != null)
                {
                    // On an error the entry is not removed, so the next run requests the same head
                    // entry again. No callback is sent.
                    if (g_www.error != null)
                    {
                        g_fDownRatio = 0.0f;
                        g_www.Dispose();
                        g_www = null;
                        g_bWaitComplete = false;
                        g_bDownloadFailed = true;
                        yield break;
                    }
                    bool bNormal = true;

                    // Textures narrower or shorter than 16 pixels count as bad. Example: an 8x8
                    // result sets bNormal to false, so it is neither cached nor reported, but the
                    // entry is still removed below.
                    if (pInfo.eType == EDownloadType.eTexture_BribeVel || pInfo.eType == EDownloadType.eTextureIMG || pInfo.eType == EDownloadType.eSystemIMG)
                    {
                        Texture Tex = g_www.texture;
                        if (Tex.width < 16 || Tex.height < 16)
                        {
                            bNormal = false;
                        }
                    }

                    FileStream cache = null;
                    // Of the four handled types, only eTextureIMG and eSystemIMG are written. They
                    // are written only when fetched from the network, with no failure since Init
                    // and a texture of normal size. FileMode.Create replaces any older file.
                    if (pInfo.eType != EDownloadType.eText && pInfo.eType != EDownloadType.eTexture_BribeVel && bWriteData == true && g_bDownloadFailed == false && bNormal)
                    {

                        cache = new FileStream(sFileLocation + "/" + pInfo.sFileName, FileMode.Create);	// 파일 사용하기

                        if (g_www != null)
                        {
                            cache.Write(g_www.bytes, 0, g_www.bytes.Length);		// 파일 저장하기
                            cache.Close();								// 파일 닫기
                            cache = null;
                        }
                    }
                    if (bNormal)
                    {
                        // SendMessage runs the callback before returning, and callbacks such as
                        // DownloadMusicTexture read g_www. For that reason the Dispose below must
                        // stay after this call.
                        SendMessage(pInfo.sCallFunction, pInfo.sInformation);	// 메시지 보내기
                    }

                    // The head entry is removed only after the callback, so a second Download of
                    // the same name made during the callback is still rejected as a duplicate.
                    DeleteList(0);							// 목록 삭제하기
                    g_bWaitComplete = false;					// 대기 끝내기
                    g_www.Dispose();						// WWW 해제
                    g_www = null;

                    g_fDownRatio = 1.0f;
                }
                else
                {
                    // A type with no address above makes no request: the entry is dropped with no
                    // callback, so the queue moves on.
                    DeleteList(0);
                    g_bWaitComplete = false;
                }
            }
        }

        yield return true;
    }
    //-------------------------------------------------------------------------------------
    //
    //-------------------------------------------------------------------------------------
    public float GetBundleDownRatio()
    {
        // While a music bundle request exists, its live progress is stored and returned. Otherwise
        // the last stored value is returned, for example 1 after a finished transfer or 0 after a
        // failed one.
        if (g_www_Asset != null)
        {
            g_fDownRatio = g_www_Asset.progress;
            return g_fDownRatio;
        }
        return g_fDownRatio;
    }

    //-------------------------------------------------------------------------------------
    //
    //-------------------------------------------------------------------------------------
    public float GetAniBundleDownRatio()
    {
        // Same as GetBundleDownRatio, but for the map and animation request held in g_www_Ani.
        if (g_www_Ani != null)
        {
            g_fDownRatio = g_www_Ani.progress;
            return g_fDownRatio;
        }
        return g_fDownRatio;

    }

    /// <summary>
    /// Unload(true) also destroys every object loaded from the bundle. Calling this with no request
    /// held does nothing.
    /// </summary>
    public void UnloadAniBundle()
    {
        if (g_www_Ani != null)
        {
            AssetBundle Asset = g_www_Ani.assetBundle;

            if (null != Asset)
            {
                Asset.Unload(true);// memory clear
            }
            if (g_www_Ani != null)
            {
                g_www_Ani.Dispose();
            }
            g_www_Ani = null;

            Asset = null;
        }
    }

    /// <summary>
    /// When bDown is true, the animation bundle is always fetched from the server and overwrites
    /// the cached file; the map bundle step is the same either way.
    /// </summary>
    public void CheckDownloadAnim_Map(bool bDown)
    {
        StartCoroutine(itorCheckDownloadAnim_Map(bDown));
    }

    //-------------------------------------------------------------------------------------
    //
    //-------------------------------------------------------------------------------------
    IEnumerator itorCheckDownloadAnim_Map(bool bDown)
    {
        // Handles the map bundle first, then the gender-specific animation bundle. The map bundle
        // is only fetched and cached when missing, and it is not loaded here. With map version 12
        // its file is "AND_" + INI.UnityVer + "_MapBundle_12.unity3d". g_www_Ani is reused for
        // both requests, so the bundle held by the previous call is released first, and the map
        // request before the animation request is made.
        UnloadAniBundle();

        // Cleared when the animation bundle is read from the local cache, so the cached file is
        // not rewritten.
        bool bWrite = true;
        string sFileLocation = string.Empty;
        string sFile = string.Empty;
        string sGender = string.Empty;
        string sVer = string.Empty;


        sFileLocation = INI.FilePath;

        sVer = InfoPlayer.g_iMapVersion.ToString();
        sFile = "AND_" + INI.UnityVer + "_MapBundle_" + sVer + ".unity3d";

        if (!Directory.Exists(sFileLocation))
        {
            Directory.CreateDirectory(sFileLocation);
        }
        // The map bundle file name carries the map version, so a new version misses the cache and
        // is downloaded under its new name.
        if (!File.Exists(sFileLocation + "/" + sFile))
        {
            g_www_Ani = new WWW(INI.ConnectFTPPath + "bundle/map/" + sFile);
            yield return g_www_Ani;

            // A failed download is not cached, so the next check fetches the map bundle again.
            FileStream cache = g_www_Ani.error == null ? new FileStream(sFileLocation + "/" + sFile, FileMode.Create) : null;	// 파일 사용

            if (cache != null)
            {
                cache.Write(g_www_Ani.bytes, 0, g_www_Ani.bytes.Length);		// 파일 저장
                cache.Seek(0, SeekOrigin.Begin);
                cache.Close();							// 파일 닫기

                // Waits one frame after writing the file, before the request is disposed.
                yield return true;
            }
            // Disposing here leaves g_www_Ani null before it is reused for the animation request.
            g_www_Ani.Dispose();
            g_www_Ani = null;
        }
        // Set once the map step ends, including when the download reported an error.
        InfoPlayer.g_bDidDownloadMap = true;


        sVer = InfoPlayer.g_iAnimationVersion.ToString();
        // A gender of 1 gives "Male_" and any other value gives "Female_". Example: with gender 1
        // and animation version 5 the file is "AND_" + INI.UnityVer + "_AniBundle_Male_5.unity3d".
        if (InfoPlayer.g_iMyGender == 1)
        {
            sGender = "Male" + "_";
        }
        else
        {
            sGender = "Female" + "_";
        }

        sFile = "AND_" + INI.UnityVer + "_AniBundle_" + sGender + sVer + ".unity3d";


        // Without bDown the cached file is used when present. A missing file, or bDown set, leads
        // to a download from "bundle/animation/".
        if (bDown == false)
        {
            if (File.Exists(sFileLocation + "/" + sFile))
            {
                bWrite = false;

                g_www_Ani = new WWW("file://" + sFileLocation + "/" + sFile);
                yield return g_www_Ani;
            }
            else
            {
                g_www_Ani = new WWW(INI.ConnectFTPPath + "bundle/animation/" + sFile);
                yield return g_www_Ani;
            }
        }
        else
        {
            g_www_Ani = new WWW(INI.ConnectFTPPath + "bundle/animation/" + sFile);
            yield return g_www_Ani;
        }

        // The error is logged and the response is not cached; the steps below still run.
        if (g_www_Ani.error != null)
        {
            Debug.LogError(g_www_Ani.error);
        }

        // Only a network reply without error is written; a bundle read from the cache is never
        // written back.
        if (bWrite && g_www_Ani.error == null)
        {
            FileStream cache = new FileStream(sFileLocation + "/" + sFile, FileMode.Create);	// 파일 사용

            if (g_www_Ani != null)
            {
                cache.Write(g_www_Ani.bytes, 0, g_www_Ani.bytes.Length);		// 파일 저장
                cache.Close();							// 파일 닫기

                yield return true;
            }
        }

        // unity 4.0업데이트 이후 AssetBundle memory 해제 관련 오류 수정
        AssetBundle pAssetBundle = g_www_Ani.assetBundle;

        // When the new bundle loads, the scene manager's existing animation object is destroyed
        // and its reference cleared. The bundle itself stays loaded in g_www_Ani.
        if (pAssetBundle != null)
        {
            if (CMain.c_SceneManager.g_objAnimData)
            {
                GameObject.Destroy(CMain.c_SceneManager.g_objAnimData);
            }
            CMain.c_SceneManager.g_objAnimData = null;
        }

        // Both flags are set even after a logged error, so waiting code sees the step as done.
        CMain.g_bDidLoadCharAni = true;
        InfoPlayer.g_bDidDownloadAni = true;

        yield return true;
    }


    //-------------------------------------------------------------------------------------
    //
    //-------------------------------------------------------------------------------------
    public void OffLineGameInfo()
    {
        // Sets the notice text to "OffLine" instead of fetching it from the server.
        InfoDownload.GetInstance.SetNoticeTxt("OffLine");
    }

    //-------------------------------------------------------------------------------------
    //
    //-------------------------------------------------------------------------------------
    public void DownloadBundle(string sFile, bool bForce)
    {
        // Only one music bundle can be tracked at a time, since every run writes g_www_Asset.
        StartCoroutine(itorDownloadBundle(sFile, bForce));
    }

    //-------------------------------------------------------------------------------------
    //
    //-------------------------------------------------------------------------------------
    IEnumerator itorDownloadBundle(string sFile, bool bForce)
    {
        // Replaces the queue with an empty list, so any pending queued downloads are dropped.
        g_DownloadList = new List<SInfoDown>();	// 목록 생성
        g_DownloadList.Clear();					// 목록 초기화

        // Cleared only on the cached path, which returns before this value is read; past the
        // network branches it is always true.
        bool bDidDownAssetBundle = true;
        bool bDownloadFailed = false;
        string sFileLocation = INI.FilePath;


        AssetBundle pAssetBundle = null;
        if (bForce)
        {
            // A forced run resets the network error state and timer, then downloads without
            // looking at the cache.
            g_fDownRatio = 0.0f;
            CMain.g_eNetErr = ENetError.eDefault;
            CMain.g_fNetTime = 0f;

            // Stays false until the bundle passes the checks below, or until a cached copy is
            // read.
            InfoPlayer.g_bMusicAssetBundle = false;

            g_www_Asset = new WWW(INI.ConnectFTPPath + "bundle/music/AND_" + INI.UnityVer + "/" + sFile);


            // Waits at most 10 seconds of summed frame time. For example, at 60 frames per second
            // that is about 600 frames. After that the checks below run on the request even if it
            // is not done.
            float elapsedTime = 0.0f;
            while (!g_www_Asset.isDone)
            {
                // Add delta time to the timer
                elapsedTime += Time.deltaTime;

                // If the timer exceeds the maximum time, exit the loop
                if (elapsedTime >= 10f)
                    break;
                yield return null;
            }

            yield return null;
        }
        else
        {
            // A cached bundle is read from disk, its difficulty flags are applied, and it is
            // unloaded at once. The cam, animation and audio checks used for downloads are not run
            // on it.
            if (File.Exists(sFileLocation + "/" + sFile))
            {
                g_www_Asset = new WWW("file://" + sFileLocation + "/" + sFile);
                yield return g_www_Asset;
                pAssetBundle = g_www_Asset.assetBundle;

                if (pAssetBundle)
                {
                    GameObject obj = pAssetBundle.mainAsset as GameObject;
                    if (obj)
                    {
                        Bundle_Script sScript = obj.GetComponent<Bundle_Script>();
                        if (sScript.g_NoteTableEasy)
                        {
                            CMain.CanStartEasy = true;
                            // Difficulties are stored one lower than the bundle's value. Example:
                            // g_DifficultyEasy 3 becomes nDifficultyEasy 2.
                            CMain.nDifficultyEasy = sScript.g_DifficultyEasy - 1;
                        }
                        else
                        {
                            CMain.CanStartEasy = false;
                        }

                        if (sScript.g_NoteTableNormal)
                        {
                            CMain.CanStartNormal = true;
                            CMain.nDifficultyNormal = sScript.g_DifficultyNormal - 1;

                        }
                        else
                        {
                            CMain.CanStartNormal = false;
                        }

                        if (sScript.g_NoteTableHard)
                        {
                            CMain.CanStartHard = true;
                            CMain.nDifficultyHard = sScript.g_DifficultyHard - 1;
                        }
                        else
                        {
                            CMain.CanStartHard = false;
                        }

                    }
                }

                // On the cached path the progress is full and the bundle is marked ready, but the
                // loaded bundle is released before returning.
                bDidDownAssetBundle = false;
                g_fDownRatio = 1.0f;
                InfoPlayer.g_bMusicAssetBundle = true;
                UnLoadAssetbundle();
                yield break;
            }
            g_www_Asset = new WWW(INI.ConnectFTPPath + "bundle/music/AND_" + INI.UnityVer + "/" + sFile);


            
            yield return g_www_Asset;
        }

        // A failed request sets eDownloadAsset and stops. Nothing is cached and
        // g_bMusicAssetBundle stays false.
        if (!string.IsNullOrEmpty(g_www_Asset.error))
        {
            CMain.g_eNetErr = ENetError.eDownloadAsset;
            g_fDownRatio = 0.0f;
            g_www_Asset.Dispose();
            g_www_Asset = null;
            bDownloadFailed = true;
            yield break;
        }



        // A reply that holds no readable bundle is treated the same as a request error.
        if (!g_www_Asset.assetBundle)
        {
            CMain.g_eNetErr = ENetError.eDownloadAsset;
            g_fDownRatio = 0.0f;
            g_www_Asset.Dispose();
            g_www_Asset = null;
            bDownloadFailed = true;

            yield break;
        }

        if (bDidDownAssetBundle)
        {
            pAssetBundle = g_www_Asset.assetBundle;

            if (pAssetBundle)
            {
                GameObject obj = (GameObject)pAssetBundle.mainAsset;
                if (null != obj)
                {
                    Bundle_Script sScript = obj.GetComponent<Bundle_Script>();
                    // A downloaded bundle needs a camera table, an animation table and audio. If
                    // any one is missing the run counts as failed, and the bundle is not cached.
                    if (!sScript.g_CamTable)
                    {
                        bDownloadFailed = true;
                    }

                    if (!sScript.g_AniTable)
                    {
                        bDownloadFailed = true;
                    }

                    if (!sScript.g_pAudio)
                    {
                        bDownloadFailed = true;
                    }

                    if (sScript.g_NoteTableEasy)
                    {
                        CMain.CanStartEasy = true;
                        CMain.nDifficultyEasy = sScript.g_DifficultyEasy - 1;
                    }
                    else
                    {
                        CMain.CanStartEasy = false;
                    }

                    if (sScript.g_NoteTableNormal)
                    {
                        CMain.CanStartNormal = true;
                        CMain.nDifficultyNormal = sScript.g_DifficultyNormal - 1;

                    }
                    else
                    {
                        CMain.CanStartNormal = false;
                    }

                    if (sScript.g_NoteTableHard)
                    {
                        CMain.CanStartHard = true;
                        CMain.nDifficultyHard = sScript.g_DifficultyHard - 1;
                    }
                    else
                    {
                        CMain.CanStartHard = false;
                    }
                }
            }
            else
            {
                bDownloadFailed = true;
            }

            if (!bDownloadFailed)
            {
                // Only a bundle that passed every check is written, replacing any older file of
                // the same name.
                FileStream cache = new FileStream(sFileLocation + "/" + sFile, FileMode.Create);	// 파일 사용

                if (g_www_Asset != null)
                {
                    cache.Write(g_www_Asset.bytes, 0, g_www_Asset.bytes.Length);		// 파일 저장
                    cache.Close();							// 파일 닫기
                    cache = null;
                    yield return true;
                }
            }
        }

        // Progress is set to full even on failure; callers tell the two cases apart by
        // g_bMusicAssetBundle and CMain.g_eNetErr.
        g_fDownRatio = 1.0f;

        if (!bDownloadFailed)
        {
            InfoPlayer.g_bMusicAssetBundle = true;
        }
        else
        {
            CMain.g_eNetErr = ENetError.eCrashAsset;
            GameObject TextEasyScene = GameObject.Find("MenuScene");
        }
        // The bundle is released on both paths, so this class does not keep the music bundle
        // loaded.
        UnLoadAssetbundle();
        yield return true;
    }

    //-------------------------------------------------------------------------------------
    //
    //-------------------------------------------------------------------------------------
    public void UnLoadAssetbundle()
    {
        // Unload(true) also destroys objects loaded from the bundle. The request is then disposed
        // and cleared so the progress getter stops reading it.
        if (g_www_Asset != null)
        {
            if (g_www_Asset.assetBundle)
                g_www_Asset.assetBundle.Unload(true);

            g_www_Asset.Dispose();						// WWW 해제
            g_www_Asset = null;
        }

    }

    //----------------------------------------------------------------------
    // 다운 요청하기
    //----------------------------------------------------------------------
    public void Download(bool bForce, string sFile, string sFunction, EDownloadType eType, string sInfo)
    {
        // Count > 3 allows four queued entries. Example: with four waiting, a fifth call returns
        // without queuing and without any callback.
        if (g_DownloadList.Count > 3)						// 개채수가 3보다 크다면
        {
            return;								// 종료하기
        }

        // Duplicates are matched by file name alone. A second request for the same file keeps the
        // first entry's type, callback and force flag.
        for (int i = 0; i < g_DownloadList.Count; ++i)			// 목록 돌리기
        {
            SInfoDown pInfo = g_DownloadList[i];				// 파일 정보 가져오기
            if (pInfo.sFileName == sFile)						// 기존에 요청하였다면
            {
                return;						// 종료하기
            }
        }

        SInfoDown pNewInfo = new SInfoDown();				// 파일 정보 만들기
        pNewInfo.bForce = bForce;			// 강제성 여무 적용하기
        pNewInfo.sFileName = sFile;			// 파일이름 적용하기
        pNewInfo.sCallFunction = sFunction;		// 함수 명 적용하기
        pNewInfo.eType = eType;				// 다운로드 타입 적용하기
        pNewInfo.sInformation = sInfo;			// 정보 적용하기
        g_DownloadList.Add(pNewInfo);				// 목록 추가하기
    }
    //----------------------------------------------------------------------
    // 다운 요청후 결과값을 받으면 리스트에서 읽은 정보를 제거하기
    //----------------------------------------------------------------------
    void DeleteList(int Index)
    {
        // An index past the end is ignored. UpdateDownload only ever passes 0.
        if (Index >= g_DownloadList.Count)					// 인덱스 번호가 리스트보다 크다면
        {
            return;								// 종료하기
        }

        SInfoDown temp = g_DownloadList[Index];				// 파일 정보 가져오기
        if (temp != null)							// 파일 정보가 있다면
        {
            temp = null;							// 정보 제거
            g_DownloadList.RemoveRange(Index, 1);		// 리스트 제거하기
        }
    }
    //----------------------------------------------------------------------
    // 공지사항 가져오기
    //----------------------------------------------------------------------
    public void AccessPhp_GameInfo(string sFilePath)
    {
        StartCoroutine(itorAccessPhp_GameInfo(sFilePath));
    }
    //----------------------------------------------------------------------
    // 
    //----------------------------------------------------------------------
    IEnumerator itorAccessPhp_GameInfo(string sFilePath)
    {
        // Requests INI.ConnectDBPath plus the given path. A successful reply becomes the notice
        // text, trimmed; on an error the notice is left unchanged.
        string sPath = INI.ConnectDBPath;
        WWW www = new WWW(sPath + sFilePath);
        yield return www;
        if (www.error == null)
        {
            string sData = www.text;
            InfoDownload.GetInstance.SetNoticeTxt(sData.Trim());
        }

        www.Dispose();
        www = null;
        yield return true;
    }
    //------------------------------------------------------------------------
    // 
    //------------------------------------------------------------------------
    public void DownloadMusicTexture(string sName)
    {
        // Meant as a SendMessage callback from UpdateDownload. It reads g_www, which holds the
        // queued request only until that callback returns.
        Texture Tex = g_www.texture;
        if (null != Tex)
        {
            InfoDownload.GetInstance.AddTexture(sName, Tex);
        }
    }
    public void DownloadFriendTexture(string sName)
    {
        // Also a queue callback reading g_www. Unlike DownloadMusicTexture, it passes the texture
        // on without a null check.
        Texture Tex = g_www.texture;
        InfoDownload.GetInstance.AddFriendsTexture(sName, Tex);
    }

    public void DownloadMyProfileTexture()
    {
        StartCoroutine(itorDownloadMyProfileTexture());
    }

    IEnumerator itorDownloadMyProfileTexture()
    {
        // Starts from the stored profile texture. A missing URL or a failed request leaves that
        // texture in place.
        Texture Tex = InfoDownload.GetInstance.GetMyProfileTexture();

        if (InfoPlayer.g_sImgURL != string.Empty)
        {
            WWW www = new WWW(InfoPlayer.g_sImgURL);
            yield return www;
            if (www.error == null)
            {
                Tex = www.texture;
                InfoDownload.GetInstance.SetMyProfileTexture(Tex);
            }
            www.Dispose();
            www = null;
        }
        yield return true;
    }


    public void NewsTexture(string sName)
    {
        // Another queue callback reading g_www; the texture goes to the news slot whatever sName
        // holds.
        Texture Tex = g_www.texture;
        InfoDownload.GetInstance.SetNewsTexture(Tex);
    }
    //----------------------------------------------------------------------
    // 브라우져 음악정보 가져오기.
    //----------------------------------------------------------------------
    public IEnumerator AccessPhp_BrowserMusic()
    {
        // Posts the world id to BrowserMusic.php and passes the trimmed reply to InfoMusicTable.
        // It is a public coroutine, so the caller must start it.
        string sPath = INI.ConnectDBPath;
        WWWForm sData = new WWWForm();

        sData.AddField("world", INI.World);

        WWW www = new WWW(sPath + "BrowserMusic.php", sData);
        yield return www;
        if (www.error == null)
        {
            string sData2 = www.text;
            InfoMusicTable.GetInstance.DownBrowserMusic(sData2.Trim());
        }

        www.Dispose();
        www = null;
        yield return true;
    }

    public void AccessPhp_UserData(string sFilePath)
    {
        StartCoroutine(itorAccessPhp_UserData(sFilePath));
    }

    IEnumerator itorAccessPhp_UserData(string sFilePath)
    {

        // In offline mode the user data is set locally and no request is made.
        if (INI.OffLineMode)
        {
            InfoPlayer.SetUserDataOffLine();
        }
        else
        {
            // Setting this pauses the download queue until the reply has been handled below.
            g_bWaitComplete = true;

            int id = InfoPlayer.g_PPID;
            // The hash is taken over the decimal id joined to INI.HashKey. For example, id 42
            // hashes "42" + INI.HashKey.
            string hash = DownManager.SHA(id + INI.HashKey);

            WWWForm sData = new WWWForm();
            sData.AddField("id", id);
            sData.AddField("world", INI.World);
            sData.AddField("hash", hash);

            string sPath = INI.ConnectDBPath;
            g_www = new WWW(sPath +  sFilePath, sData);
            yield return g_www;

            if (g_www.error != null)
            {
                // A failure records ePHPGetUserInfo; a success resets the network timer.
                CMain.g_eNetErr = ENetError.ePHPGetUserInfo;
                GameObject TextEasyScene = GameObject.Find("MenuScene");
            }
            else
            {
                CMain.g_fNetTime = 0f;
                string sData2 = g_www.text;
            }

            // Cleared on both paths, so the queue resumes whether or not the request succeeded.
            g_bWaitComplete = false;
            g_www.Dispose();
            g_www = null;
        }
        yield return true;
    }
    public void AccessPhp_Inventory(int p_nProduct, int p_nCount, int p_nQueryKind)
    {
        StartCoroutine(itorAccessPhp_Inventory(p_nProduct, p_nCount, p_nQueryKind));
    }
    public IEnumerator itorAccessPhp_Inventory(int p_nProduct, int p_nCount, int p_nQueryKind)
    {
        // Makes three requests in order. RequestCreateItem returns a key in strBody, which both
        // Inventory.php calls send as path_througth_key. Every form is signed with the hash of the
        // member id.
        string hash = DownManager.SHA(InfoPlayer.g_MemberID + INI.HashKey);
        WWWForm sData = new WWWForm();
        sData.AddField("member_id", InfoPlayer.g_MemberID);
        sData.AddField("product_id", p_nProduct);
        sData.AddField("hash", hash);
        WWW www = new WWW(INI.ConnectDBPath + "RequestCreateItem.php", sData);

        yield return www;

        ClassPHPResult cLassReturn = null;
        cLassReturn = Utility.DecodingPHPResult(www.text, INI.HashKey);
        // Released whatever the result; cLassReturn keeps the body sent below.
        www.Dispose();

        www = null;

        WWWForm sData1 = new WWWForm();
        sData1.AddField("member_id", InfoPlayer.g_MemberID);
        sData1.AddField("product_id", p_nProduct);
        sData1.AddField("count", p_nCount);
        sData1.AddField("query_kind", p_nQueryKind);
        sData1.AddField("path_througth_key", cLassReturn.strBody);
        sData1.AddField("hash", hash);
        // The first Inventory call uses the caller's query kind.
        www = new WWW(INI.ConnectDBPath + "Inventory.php", sData1);

        yield return www;

        if (www.error == null)
        {
            ClassPHPResult cLassReturn1 = null;
            cLassReturn1 = Utility.DecodingPHPResult(www.text, INI.HashKey);
        }
        www.Dispose();
        www = null;

        WWWForm sData2 = new WWWForm();
        sData2.AddField("member_id", InfoPlayer.g_MemberID);
        sData2.AddField("product_id", p_nProduct);
        sData2.AddField("count", p_nCount);
        // The assignment sends 2 as the query kind, whatever the caller passed.
        sData2.AddField("query_kind", p_nQueryKind = 2);
        sData2.AddField("path_througth_key", cLassReturn.strBody);
        sData2.AddField("hash", hash);
        www = new WWW(INI.ConnectDBPath + "Inventory.php", sData2);

        yield return www;

        if (www.error == null)
        {
            ClassPHPResult cLassReturn1 = null;
            cLassReturn1 = Utility.DecodingPHPResult(www.text, INI.HashKey);
            if (cLassReturn1.eResult == EPHPResult.SUCCESS)
            {
                // A successful reply body is split into records on ';' and each record into fields
                // on ','.
                string[] strTemp1 = cLassReturn1.strBody.Split(';');
                for (int i = 0; i < strTemp1.Length; ++i)
                {
                    string[] strTemp2 = strTemp1[i].Split(',');
                }
            }
        }
        www.Dispose();
        www = null;

        yield return true;
    }

    //----------------------------------------------------------------------
    // 
    //----------------------------------------------------------------------
    public void AccessPhp_DownloadMusicTable(string sFilePath)
    {
        StartCoroutine(itorAccessPhp_DownloadMusicTable(sFilePath));
    }

    IEnumerator itorAccessPhp_DownloadMusicTable(string sFilePath)
    {
        // Offline mode loads the table from INI.OffLineData and makes no request.
        if (INI.OffLineMode)
        {
            InfoMusicTable.GetInstance.Init(INI.OffLineData);
            InfoPlayer.g_bPHPMusicTable = true;
        }
        else
        {
            g_bWaitComplete = true;			// 대기하기

            WWWForm sData = new WWWForm();
            sData.AddField("world", INI.World);

            string sPath = INI.ConnectDBPath;
            g_www = new WWW(sPath + sFilePath, sData);
            yield return g_www;

            // On failure the error code is recorded, progress is reset and the queue is released.
            // g_bPHPMusicTable is left unset.
            if (g_www.error != null)
            {
                CMain.g_eNetErr = ENetError.ePHPGetMusicInfo;
                GameObject TextEasyScene = GameObject.Find("MenuScene");

                g_fDownRatio = 0.0f;	// 다운로드 상태 적용하기
                g_bWaitComplete = false;// 대기하기 종료
                g_www.Dispose();
                g_www = null;
                yield break;
            }
            CMain.g_fNetTime = 0f;
            string sData2 = g_www.text;
            // The trimmed table is kept in g_sTable and parsed. The buy list is updated after
            // that, and the done flag is set last.
            g_sTable = sData2.Trim();

            InfoMusicTable.GetInstance.Init(g_sTable);
            InfoPlayer.UpdateBuyList_ProductID();
            g_fDownRatio = 1.0f;	// 다운로드 상태 적용하기
            g_bWaitComplete = false;// 대기하기 종료
            g_www.Dispose();
            g_www = null;
            InfoPlayer.g_bPHPMusicTable = true;
        }

        yield return true;

    }
    //----------------------------------------------------------------------
    // 
    //----------------------------------------------------------------------
    public void AccessPhp_PlayList(string sFilePath)
    {
        StartCoroutine(itorAccessPhp_PlayList(sFilePath));
    }

    IEnumerator itorAccessPhp_PlayList(string sFilePath)
    {
        if (INI.OffLineMode)
        {
            // Offline mode sets an empty play list and marks it loaded.
            string sData = string.Empty;
            InfoPlayer.SetPlayList(sData);
            InfoPlayer.g_bPHPPlayList = true;
        }
        else
        {
            g_bWaitComplete = true;

            // Signs the request with the member id, where the user data request uses the PP id.
            int id = InfoPlayer.g_MemberID;
            string hash = DownManager.SHA(id + INI.HashKey);

            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("id", id);
            wwwForm.AddField("hash", hash);

            string sPath = INI.ConnectDBPath;
            g_www = new WWW(sPath + sFilePath, wwwForm);
            yield return g_www;
            if (g_www.error != null)
            {
                CMain.g_eNetErr = ENetError.ePHPGetUserInfo;
                GameObject TextEasyScene = GameObject.Find("MenuScene");
            }
            else
            {
                CMain.g_fNetTime = 0f;
                string sData2 = g_www.text;
                Utility.DecodingPHPResult_PlayList(sData2.Trim());
            }

            g_bWaitComplete = false;
            g_www.Dispose();
            g_www = null;
            // Marked loaded even after a failed request, so waiting code does not stall.
            InfoPlayer.g_bPHPPlayList = true;
        }

    }
    //----------------------------------------------------------------------
    // 
    //----------------------------------------------------------------------
    public void AccessPhp_PlayFriendList(string sFilePath)
    {
        StartCoroutine(itorAccessPhp_PlayFriendList(sFilePath));
    }

    IEnumerator itorAccessPhp_PlayFriendList(string sFilePath)
    {
        if (INI.OffLineMode)
        {
            InfoPlayer.g_bPHPFriendPlayList = true;
        }
        else
        {
            g_bWaitComplete = true;
            bool bContinue = true;
            // With no friends, no request is made and the list is marked loaded at once.
            if (InfoFriendsList.GetInstance.g_arrFriendsList.Count == 0)
            {
                g_bWaitComplete = false;
                CMain.g_fNetTime = 0f;
                InfoPlayer.g_bPHPFriendPlayList = true;
                bContinue = false;
            }

            if (bContinue)
            {
                string arrPPIDList = string.Empty;
                // Builds a comma list of friend PP ids. Example: friends 11, 12 and 13 give
                // "11,12,13", and the hash covers that whole string plus INI.HashKey.
                for (int i = 0; i < InfoFriendsList.GetInstance.g_arrFriendsList.Count; ++i)
                {
                    SInfoFriend pSInfo = InfoFriendsList.GetInstance.g_arrFriendsList[i];
                    if (arrPPIDList == string.Empty)
                    {
                        arrPPIDList = pSInfo.iPPID.ToString();
                    }
                    else
                    {
                        arrPPIDList = arrPPIDList + "," + pSInfo.iPPID.ToString();
                    }
                }

                WWWForm sData = new WWWForm();
                sData.AddField("ppid", arrPPIDList);
                sData.AddField("worldid", INI.World);
                string hash = DownManager.SHA(arrPPIDList + INI.HashKey);
                sData.AddField("hash", hash);

                string sPath = INI.ConnectDBPath;
                g_www = new WWW(sPath + sFilePath, sData);
                yield return g_www;
                if (g_www.error != null)
                {
                    CMain.g_eNetErr = ENetError.ePHPGetUserInfo;
                    GameObject TextEasyScene = GameObject.Find("MenuScene");
                }
                else
                {
                    CMain.g_fNetTime = 0f;
                    string sData2 = g_www.text;
                    Utility.DecodingPHPResult_FriendsPlayList(sData2.Trim());
                }

                g_bWaitComplete = false;
                g_www.Dispose();
                g_www = null;

                // The timer is reset again on both outcomes before the done flag is set.
                CMain.g_fNetTime = 0f;
                InfoPlayer.g_bPHPFriendPlayList = true;
            }
        }
        yield return true;
    }

    public void AccessPhp_GetUseEvent()
    {
        StartCoroutine(itorAccessPhp_GetUseEvent());

    }
    IEnumerator itorAccessPhp_GetUseEvent()
    {
        int id = InfoPlayer.g_MemberID;
        string hash = DownManager.SHA(id + INI.HashKey);
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("id", id);
        wwwForm.AddField("hash", hash);


        string sPath = INI.ConnectDBPath;
        // Posts the member id and hash to GetEvent.php; a successful reply is trimmed and passed
        // to InfoPlayer.EnterEvent.
        WWW www = new WWW(sPath + "GetEvent.php", wwwForm);
        yield return www;
        if (www.error == null)
        {
            string sData2 = www.text;
            InfoPlayer.EnterEvent(sData2.Trim());
        }

        www.Dispose();
        www = null;
        yield return true;
    }
    /// <summary>
    /// Posts the member id, event id, PP id and bank cash id. Only the member id is hashed.
    /// </summary>
    public IEnumerator AccessPhp_SendUseEvent(int Event_id)
    {
        int id = InfoPlayer.g_MemberID;
        string hash = DownManager.SHA(id + INI.HashKey);

        int bank = InfoPlayer.g_iMusicCoinBankCashID;
        int pp = InfoPlayer.g_PPID;
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("id", id);
        wwwForm.AddField("event_id", Event_id);
        wwwForm.AddField("pp_id", pp);
        wwwForm.AddField("bank_account", bank);
        wwwForm.AddField("hash", hash);

        string sPath = INI.ConnectDBPath;

        WWW www = new WWW(sPath + "CheckEvent.php", wwwForm);
        yield return www;
        if (www.error == null)
        {
            string sData2 = www.text;
            string sData21 = string.Empty;

            sData21 = sData2.Trim();
            // The untrimmed reply is split on '}', and the text after the first '}' is used.
            // Example: "{a}b}c" gives "b". A reply without '}' falls back to the whole trimmed
            // text.
            string[] strTemp1 = sData2.Split('}');
            if (strTemp1.Length > 1)
            {
                sData21 = strTemp1[1];
            }


            InfoPlayer.UpdateEvent(sData21.Trim());
        }

        www.Dispose();
        www = null;
        yield return true;
    }
}
