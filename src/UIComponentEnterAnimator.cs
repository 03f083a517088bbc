using System.Collections;
using UnityEngine;

/// <summary>
/// Scales its object up from nothing each time it is enabled, and can then return it to the pool.
/// </summary>
public class UIComponentEnterAnimator : MonoBehaviour
{
	/// <summary>
	/// How many times a second the animation plays.
	/// </summary>
	public enum AnimSpeed
	{
		Slow = 1,
		Normal = 2,
		Fast = 4
	}

	public AnimSpeed animSpeed = AnimSpeed.Normal;
	public bool isAutoReturnToPoolAfterAnim;

	void OnEnable()
	{
		StartCoroutine(PlayEnterAnim());
	}

	IEnumerator PlayEnterAnim()
	{
		// The speed is read every frame, so a speed set just after enabling still applies.
		for (float t = 0f; t < 1f; t += Time.deltaTime * (int)animSpeed)
		{
			transform.localScale = Vector3.one * t;
			yield return null;
		}
		transform.localScale = Vector3.one;
		if (isAutoReturnToPoolAfterAnim)
		{
			ObjectPool.Instance.ReturnItemToPool(gameObject);
		}
	}
}
