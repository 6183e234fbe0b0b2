/*
 * Unity component whose Start logs values returned by a type-switched generic helper.
 */
using UnityEngine;

public class vadim: MonoBehaviour
{

	object Get<t>()
	{
    if(typeof(t)==typeof(int)) return 5;
    if(typeof(t)==typeof(float)) return 1.23456f;
    return null;
	}
	
	void Start ()
	{
Debug.Log(Get<int>());
Debug.Log(Get<float>());
	}
	
	void Update ()
	{
	}
}
