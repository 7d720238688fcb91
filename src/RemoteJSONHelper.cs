/*
 * Downloads two remote JSON settings files one after another and stores the results for other code
 * to read. getAllConf starts the ad settings request, and only after it finishes is the
 * huaweiConfigs request started. A failed download or a bad parse leaves adsConf null or
 * huaweiConfigs at -1, so readers must treat those values as not available.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class RemoteJSONHelper : MonoBehaviour
{
    [HideInInspector]
    public AdsRemoteController adsConf = null;
    /// <summary>
    /// Stays -1 until the second request succeeds, and is set back to -1 on any failure.
    /// </summary>
    [HideInInspector]
    public int huaweiConfigs = -1;

    public void getAllConf()
    {
        StartCoroutine(StartParse());
    }

    private IEnumerator StartParseHuawei()
    {
        string url = "http://config.example/huawei_lostmaze.json";
        WWW www = new WWW(sURLAntiCacheRandomizer(url));

        yield return www;

        if (www.error == null)
        {
            try
            {
                JsonData jsonData = JsonMapper.ToObject(www.text);
                huaweiConfigs = (int)jsonData["huawei"];
            }
            catch{
                Debug.Log("Processjson error." + www.error);
                huaweiConfigs = -1;
            }
        }
        else
        {
            Debug.Log("StartParse ERROR: " + www.error);
            huaweiConfigs = -1;
        }
    }

    private IEnumerator StartParse()
    {
        string url = "http://config.example/lostmaze.json";
        WWW www = new WWW(sURLAntiCacheRandomizer(url));

        yield return www;

        if (www.error == null)
        {
            Processjson(www.text);
        }
        else
        {
            Debug.Log("StartParse ERROR: " + www.error);
            adsConf = null;
        }

        // Chained here so the second request always runs after the first, whether the first
        // succeeded or failed.
        StartCoroutine(StartParseHuawei());
    }

    private void Processjson(string jsonString)
    {
        try{
            JsonData jsonData = JsonMapper.ToObject(jsonString);
            // adsConf is replaced before the fields are read. If any key is missing or not an int,
            // the catch sets it back to null, so a half-filled object is never kept.
            adsConf = new AdsRemoteController();
            adsConf.VID_P = (int)jsonData["VID_P"];
            adsConf.PR = (int)jsonData["PR"];
            adsConf.DUOMENG = (int)jsonData["DUOMENG"];
            adsConf.STAR3_JUMP = (int)jsonData["STAR3_JUMP"];
        }
        catch{
            Debug.Log("Processjson error.");
            adsConf = null;
        }
    }

    /// <summary>
    /// Appends "?p=" and two random 7-digit numbers, each from 1000000 to 7999999, giving a
    /// 14-digit query. Each request URL therefore differs, and a cached copy is not reused.
    /// </summary>
    private string sURLAntiCacheRandomizer(string url)
    {
        string numberString = string.Empty;
        numberString += UnityEngine.Random.Range(1000000, 8000000);
        numberString += UnityEngine.Random.Range(1000000, 8000000);
        string urlAntiCache = url + "?p=" + numberString;
        return urlAntiCache;
    }
}

public class AdsRemoteController {
    public int VID_P = 0;
    public int PR = 0;
    public int DUOMENG = 0;
    public int STAR3_JUMP = 0;
}
