/*
 * Jitters the object's local x and z every physics step by up to 0.2 times nervous, a random walk.
 */
using UnityEngine;

public class ScIntroLuciole : MonoBehaviour {
	
	public float nervous = 0.8f;
	// Use this for initialization
	void Start () {}
	
	void FixedUpdate()
	{
		Vector3 pos = this.transform.localPosition;
		pos.x += nervous * Random.Range(-0.2f,0.2f);
		pos.z += nervous * Random.Range(-0.2f,0.2f);
		this.transform.localPosition = pos;
	}
}
