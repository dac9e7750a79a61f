/*
 * Unity behaviour that sends the current team's members through SelrirexClient when OnClick or
 * TeamUpdate is called, passing itself as the request delegate. GetTwitterUpdate separately polls
 * a GET download for up to 10 seconds and logs the parsed reply.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class MiniJsonDemo : RequestBehaviour {
	void Start ()
	{
	
	}
	
	void OnClick()
	{
		StartCoroutine("UpdateTeam");
	}
	
	public void TeamUpdate()
	{
		Debug.Log("Update Team Info...");
		StartCoroutine("test");
	}
	
	private IEnumerator test(){
		StartCoroutine("UpdateTeam");
		// This wait only delays the end of test; UpdateTeam already runs as its own coroutine.
		yield return new WaitForSeconds(5.0f);
	}
	
	private IEnumerator UpdateTeam(){
		SelrirexClient client = SelrirexClient.Instance;
		LoginUser loginUser = LoginUser.Instance;
		
		Team team = loginUser.Team;
		
		if(loginUser != null && team != null){
			TeamUpdateRequest request = TeamUpdateRequest.Request(loginUser, team.Members);
			// Returns the client's enumerator instead of yielding, so StartCoroutine runs the
			// client's request coroutine directly. With no team, null is returned and nothing is
			// sent.
			return client.SendRequest(request, this);
		}
		return null;
	}

	private IEnumerator GetTwitterUpdate() {
        // GET Sample
		WWW www = new WWW("http://203.0.113.10/restserver/index.php/api/example/users");
		float elapsedTime = 0.0f;
		
        //Request return.
        while (!www.isDone) {
            elapsedTime += Time.deltaTime;
			
            // Gives up after 10 seconds of frame time, after which the check below logs an error
            // because the download is not done.
            if (elapsedTime >= 10) {
                break;
            }
            yield return null;
        }
        if (!www.isDone || !String.IsNullOrEmpty (www.error)) {
            Debug.LogError (string.Format ("Fail Whale!\n{0}", www.error));
			yield break;
		}
		string response = www.text;
		Debug.Log(elapsedTime + " : " + response);
		IDictionary search = (IDictionary) Json.Deserialize(response);
		object tweets = search["0"];
		Debug.Log(elapsedTime + " : " + tweets);
	}
}
