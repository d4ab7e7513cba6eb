/*
 * When isScaleHeight is set, Awake sets the orthographic size so that size times aspect equals
 * originAspect times originScale, which keeps the visible width fixed. Example: originAspect
 * 0.5625, originScale 5 and aspect 0.5 give 5.625.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OrthographicSizeManager : MonoBehaviour {
	Camera myCam;
	public bool isScaleHeight;
	public float originScale;
	public float originAspect;

	void Awake () {
		myCam = GetComponent<Camera>();
		if (isScaleHeight)
			myCam.orthographicSize = originAspect / myCam.aspect * originScale;
	}
	
	void Start () {
	
	}

	void Update () {
	
	}
}
