/*
 * Singleton HTTP client that pools requests and runs each in a coroutine. SendRequest stamps a
 * useq field, adds the request to the pool and hands back the coroutine for the first waiting
 * request, which the caller must start. That coroutine encodes the form, waits up to
 * TimeoutThreshold seconds, builds the request's response type by reflection and removes the
 * request from the pool. It reports to the delegate through RequestDidStart and RequestDidFinish.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class SelrirexClient
{
	private static readonly SelrirexClient instance = new SelrirexClient();
	private static int seq;
	
	private HttpMethod httpMethod = HttpMethod.Post;
	private IList<Request> requests = new List<Request>();
	
	private static int tempSeq;
	
	public static void Main(string[] args){
		Console.WriteLine ("Hello world.");
	}
	
	public SelrirexClient ()
	{
	}

	public IEnumerator SendRequest(Request request, IRequestDelegate requestDelegate){
		request.RequestDelegate = requestDelegate;
		seq++;
		// Random.Range with ints excludes its upper bound, so useq lies between 1000000000 and
		// 1999999999 and fits in an int. For example, random 12345678 with seq 107 gives
		// 1234567800 + 7 = 1234567807.
		request.Form.Add("useq", UnityEngine.Random.Range(10000000, 20000000) * 100 + seq % 100);
		
		if(!requests.Contains(request)){
			requests.Add(request);
		}

		// Don't send the request immediately.
		return ResumeRequest();
	}

	// Choose a suitable request from the pool of requests and start it.
	private IEnumerator ResumeRequest() {
		if (requests.Count == 0) {
			return null;
		}

		int i = 0;
		int n = requests.Count;
		// Picks the first request still in Waiting status, which may be earlier than the one just
		// sent. It is marked Requesting before its coroutine is returned, so a later pass skips
		// it. Returns null when nothing is waiting.
		while (i < n){
			Request request = requests[i];
			if (request.Status == RequestStatus.Waiting){
				// The first run of request.
				Debug.Log("Resume " + request + ". request total=" + requests.Count + ",delegate=" + request.RequestDelegate);
				request.Status = RequestStatus.Requesting;
				return CoroutineRequest(request);
			}
			
			
			i++;
		}
		
		return null;
	}

	private String GetAbsoluteUrl(Request request){
		Config config = Config.GlobalConfig;
		String url = request.GetUrl(config.GameServUrl);
		return url;
	}	
	
	
	
	private float timeoutThreshold = 30f;
	public float TimeoutThreshold {
		get{
			return this.timeoutThreshold;
		}
		set{
			this.timeoutThreshold = value;
		}	
	}
	
	public static SelrirexClient Instance {
		get {
			return SelrirexClient.instance;
		}
	}
	
	IEnumerator CoroutineRequest (Request request)
	{
		String url = GetAbsoluteUrl(request);
		Config config = Config.GlobalConfig;
		
		if(request.RequestDelegate != null){
			request.RequestDelegate.RequestDidStart(this, request);
		}
		
		WWW www = null;
		if(httpMethod == HttpMethod.Get){
			// Each pair becomes /key/value path segments with the value URL-escaped; this runs
			// only when httpMethod is Get.
			foreach(KeyValuePair<String, object> pair in request.Form){
				url = url + "/" + pair.Key + "/" + WWW.EscapeURL(pair.Value + string.Empty);
			}
			Debug.Log("SelrirexClient Get: URL=" + url);
			
			www = new WWW(url);
		} else {
			// Get post form.
			
			if(config.Debug){
				url = GetAbsoluteUrl(request);
				String getUrl = url;
				foreach(KeyValuePair<String, object> pair in request.Form){
					getUrl = getUrl + "/" + pair.Key + "/" + WWW.EscapeURL(pair.Value + string.Empty);
				}
				
				getUrl = getUrl + "/app_client_version/" + config.AppClientVersion;
				getUrl = getUrl + "/sub_app_id/" + config.SubAppId;
				if(config.Debug){
					Debug.Log("Get URL=" + getUrl);
				}				
			}
			
			WWWForm wwwForm = new WWWForm();
			
			String eData = string.Empty;
			
			int i = 0;
			// Joins pairs as key=value with & between them; the counter keeps the first pair from
			// getting a leading &.
			foreach(KeyValuePair<String, object> pair in request.Form){
				if(i == 0){
					eData = eData + pair.Key + "=" + WWW.EscapeURL(pair.Value + string.Empty);
				}else{
					eData = eData + "&" + pair.Key + "=" + WWW.EscapeURL(pair.Value + string.Empty);
				}
				
				++i;
			}
			
			// The whole query string travels encrypted in one e_data field, while version and sub
			// app id are separate fields.
			eData = Aes.Encrypt(eData, Config.UserProfileK, Config.UserProfileV);
			wwwForm.AddField("e_data", eData);
			wwwForm.AddField("app_client_version", config.AppClientVersion);
			wwwForm.AddField("sub_app_id", config.SubAppId);			
			url = GetAbsoluteUrl (request);
			Debug.Log("SelrirexClient Post: URL=" + url);
			www = new WWW(url, wwwForm);
		}
		
		float elapsedTime = 0.0f;
		bool timeout = false;
		
		Debug.Log("timeoutThreshold.1=" + timeoutThreshold);
		//Request return.
		while (!www.isDone) {
			// Time.deltaTime is added once per frame, so the limit is measured in game time.
			elapsedTime += Time.deltaTime;
			
			if (elapsedTime >= timeoutThreshold) {
				//request failed, timeout
				
				Debug.Log("Request return 2. elapsedTime=" + elapsedTime);
				
				timeout = true;
				break;
			}
			yield return null;
		}
		
		Response response = null;
		// Timeouts and transport errors both drop the request, mark it Finish and hand the
		// delegate a Response built from a RetCode plus a user message, without parsing any body.
		if(timeout){
			Debug.LogError(string.Format("time out, elapsedTime={0}", elapsedTime));
			
			requests.Remove(request);
			Debug.Log("requests 4=" + requests.Count);
			
			response = new Response(RetCode.Timeout);
			response.RetUiMsg = "网络连接超时，请检查网络后重试。" ;
			request.Status = RequestStatus.Finish;
			if(request.RequestDelegate != null){
				request.RequestDelegate.RequestDidFinish(this, request, response);
			}			
			yield return null;

		} else if (!www.isDone || !String.IsNullOrEmpty (www.error)) {
			Debug.LogError(string.Format("Fail Whale!\n{0}, url={1}", www.error, url));
			
			requests.Remove(request);
			Debug.Log("requests 3=" + requests.Count);
			
			response = new Response(RetCode.UnknowError);
			response.RetUiMsg = "网络连接异常，请检查网络后重试。";
			request.Status = RequestStatus.Finish;
			
			if(request.RequestDelegate != null){
				request.RequestDelegate.RequestDidFinish(this, request, response);
			}
			
			yield return null;
	
		} else {
			String text = www.text;
			Debug.Log(elapsedTime + " : " + text);
			IDictionary jsonDic = (IDictionary) Json.Deserialize(text);

			Type responseType = request.ResponseType;
			// The response type's constructor must take the parsed dictionary and this request, as
			// LoginResponse(IDictionary, LoginRequest) does.
			response = (Response) Activator.CreateInstance(responseType, new object[] {jsonDic, request});
			response.BaseText = text;
			request.Status = RequestStatus.Finish;
			
			requests.Remove(request);
			Debug.Log("Remove " + request + ". request total=" + requests.Count + ",delegate=" + request.RequestDelegate);

			if(request.RequestDelegate != null){
				request.RequestDelegate.RequestDidFinish(this, request, response);
			}

			ResumeRequest();
		}
	}
}
