using UnityEngine;

public class SmkeMoveCS : MonoBehaviour {

	public UITexture tex;//移动纹理的贴图

	private float scrollSpeed = -0.08f;//移动速度

	private Vector2 pos = new Vector2(0,0);//最终赋给纹理偏移的参数
	
	// Use this for initialization
	void Start () {
		

	}
	
	// Update is called once per frame
	void Update () {
		//不停的改变贴图偏移的参数来达到移动的效果
		pos.x = Time.time * scrollSpeed;

		//对相应的贴图实时赋值偏移量得到滚动效果
		tex.material.SetTextureOffset ("_MainTex", pos);

	}

}
