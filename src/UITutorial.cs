/*
 * Returns the tutorial panel to the pool, passing a callback that resumes the game with a
 * countdown.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour 
{


	public void OkButton()
	{
		ObjectPool.Instance.ReturnItemToPool(gameObject, () => {GameManager.Instance.ResumeGameWithCounter();});
	}
}
