/*
 * Stores eight fixed float values in m_APosImage at construction and has no other members.
 */
using UnityEngine;

public class ActionCloseBox
{
	private float[] m_APosImage;
	
	public ActionCloseBox()
	{
		float[] array = new float[8];
		array[0] = 200f;
		array[1] = 200f;
		array[2] = 407f;
		array[3] = 268f;
		array[4] = 200f;
		array[5] = 48f;
		array[6] = 407f;
		array[7] = 201f;
		this.m_APosImage = array;
	}
}
