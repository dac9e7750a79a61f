/*
 * Builds the enhance-or-reborn request for one monster, sending its id and the material ids as a
 * comma-separated string.
 */
using System;
using UnityEngine;
using MiniJSON;

/// <summary>
/// The request of monster enhance or reborn.
/// </summary>
public class MonsterEnhanceRebornRequest : Request {
	protected int monsterId;
	private int[] materials;
	public MonsterEnhanceRebornRequest(){
		this.uri = "/monster/enhancereborn";
	}
	
	public static MonsterEnhanceRebornRequest Request(LoginUser loginUser, int monsterId, int[] materials){
		MonsterEnhanceRebornRequest request = new MonsterEnhanceRebornRequest();
		request.AddFieldByLoginUser(loginUser);
		
		request.monsterId = monsterId;
		request.materials = materials;

		request.form.Add("monster_id", monsterId);
		string materialsStr = string.Empty;
		// Non-positive ids are skipped, and each kept id gets a leading comma that is cut off
		// afterwards. For example, {5, 0, 12, -1} gives ",5,12" and then "5,12". With no positive
		// ids, an empty string is sent.
		for(int i = 0; i < request.materials.Length; i ++){
			if(request.materials[i] <= 0){
				continue;
			}
			materialsStr = materialsStr + "," + request.materials[i];
		}
		if(materialsStr.Length > 0){
			materialsStr = materialsStr.Substring(1);
		}
		
		request.form.Add("materials_str", materialsStr);
		
		return request;
	}
	
	public override System.Type ResponseType {
		get {
			return typeof(MonsterEnhanceRebornResponse);
		}
	}
}
