/*
 * Wraps the UMSocial and UMPush calls for WEIXIN sharing and login and for push aliases and tags.
 * Share and login results are reported back through SendMessage on this GameObject as
 * shareSuccess, shareFail, loginSuccess or loginFail. Another component on the same object must
 * handle those names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using System.ComponentModel;

public class ShareBackend : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	//二次封装分享功能
	public void StartShare(string str) {
		Debug.LogWarning ("StartShare");
		// The string is JSON whose keys map onto ShareInfo's properties.
		ShareInfo info = FromJson<ShareInfo> (str);
		UMSocial.DirectShare(Platform.WEIXIN, info.Text, info.ImageUrl, info.Title, info.Url, ShareResultHandler);	
	}

	//微信登录
	public void StartLogin() {
		Debug.LogWarning ("StartLogin");
		UMSocial.Authorize(Platform.WEIXIN, AuthResultHandler);
	}

    public void AddPushAlias(string id) {
        UMPush.AddAlias(id, "xaxb", delegate(int c) {
            
        });
    }
    public void AddPushTag(string id)
    {
        UMPush.AddTag(id, delegate (int c,int r) {

        });
    }
    public void DelPushTag(string id)
    {
        // Removes the alias id of type "xaxb", matching what AddPushAlias and SetPushAlias set.
        UMPush.DelAlias(id, "xaxb", delegate (int c) {

        });
    }

    public void SetPushAlias(string id)
    {
        Debug.LogError("SetPushAlias:" + id);
        UMPush.SetAlias(id, "xaxb", delegate (int c) {
            Debug.LogError("SetPushAlias-Code:" + c);
        });
    }

    private void ShareResultHandler(Platform platform, int stCode, string errorMsg) {
        // 200 is the only code treated as success. Any other code logs the error text before
        // reporting failure.
        if (stCode == 200)
        {
            gameObject.SendMessage("shareSuccess");
        } else {
			Debug.LogWarning ("fail---------" + errorMsg);
			gameObject.SendMessage("shareFail");
		}
    }

    private void AuthResultHandler(Platform platform, int stCode, 
        Dictionary<string, string> message) {
        Debug.LogWarning ("AuthResultHandler!");
        if (stCode == 200) {
			Debug.Log("xxxxxx message=" + message.Count);
			String accessToken = "success";
			foreach(KeyValuePair<string,string> kv in message){
				string key = kv.Key;
				string value = kv.Value;
				accessToken += "   " + key+":"+value;
				Debug.Log("xxxxxx key=" + kv.Key);
			}
			// On success the whole response dictionary is sent as a JSON string with loginSuccess.
			gameObject.SendMessage("loginSuccess",JsonMapper.ToJson(message));
		} else {
			// On failure, all key:value pairs are joined into one warning line, and loginFail is
			// sent without data.
			string accessToken = "fail=";
			foreach(KeyValuePair<string,string> kv in message){
				string key = kv.Key;
				string value = kv.Value;
				accessToken += "   " + key+":"+value;
			}
			Debug.LogWarning (accessToken);
			gameObject.SendMessage("loginFail");
		}
    }


    public T FromJson<T> (string str)
    {
        T obj = JsonMapper.ToObject<T> (str);
        // Types that implement ISupportInitialize get EndInit after LitJson has set their members,
        // so they can finish setup.
        ISupportInitialize dataObj = obj as ISupportInitialize;
        if (dataObj != null) {
            dataObj.EndInit ();
        }
        return obj;
    } 

    // Update is called once per frame
    void Update () {
	
	}
}

//微信分享第二步 前端组装数据传递给Unity
public class ShareInfo
{
    public string Title { get; set; }
    public string ImageUrl { get; set; }
    public string Text { get; set; }
    public string Url { get; set; }
}
