/*
 * Positions four sliced sprites around a rectangular hole so the rest of the screen is covered.
 * Start applies the serialized hollow through the Hollow setter, which moves each shelter piece
 * and keeps its z.
 */
using UnityEngine;

///**=====================
///遮挡区域
///
//全屏背景与用于遮挡的背景有很大差距，全屏背景无法调整大小
//遮挡区域可以与指定孔进行配对，
///**=====================


public class UIShelter : MonoBehaviour {
	
	/// 定义一个遮挡区域
	public Vector4 hollow = Vector4.zero;
	
	// 修改UISliceSprite的位置
	
	/// 遮挡区域由4个UISprite拼装，这样方便配合任何尺寸屏幕，
	/// 要求初始状态下孔状态的UISprite大小最大，以配合不同尺寸屏幕
	/// 1个是上方
	/// 1个是下方
	/// 1个是左边
	/// 1个是右边
	public UISlicedSprite[] shelters = new UISlicedSprite[4];
	
	// Use this for initialization
	void Start () {
		Hollow = hollow;
	}
	
	public Vector4 Hollow{
		get{ return hollow;}
		set{
			hollow = value;
			//1.算出4条边位置
			Vector3 tempPos = Vector3.zero;
			
			//孔上
			tempPos = shelters[0].transform.position;
			// The vector's y is the x position of the top and bottom pieces, and w is the x
			// position of the side pieces. Its x and z serve as y positions; the bottom piece sits
			// 0.5 below z and the right piece 0.5 above x.
			shelters[0].transform.position = new Vector3( hollow.y, hollow.x, tempPos.z );
			//孔下
			tempPos = shelters[1].transform.position;
			shelters[1].transform.position = new Vector3( hollow.y, hollow.z - 0.5f, tempPos.z );
			//孔左
			tempPos = shelters[2].transform.position;
			shelters[2].transform.position = new Vector3( hollow.w, hollow.z, tempPos.z );
			//孔右
			tempPos = shelters[3].transform.position;
			shelters[3].transform.position = new Vector3( hollow.w, hollow.x + 0.5f, tempPos.z );
		}
	}
}
