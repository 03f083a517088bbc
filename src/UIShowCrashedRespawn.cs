/*
 * Pooled notice that returns itself to the pool one second after each enable.
 */
using UnityEngine;
using System.Collections;

public class UIShowCrashedRespawn : MonoBehaviour 
{


	void OnEnable()
	{
		StartCoroutine(AutoHide());
	}

	IEnumerator AutoHide()
	{
		yield return new WaitForSeconds(1);

		ObjectPool.Instance.ReturnItemToPool(gameObject);
	}

}
