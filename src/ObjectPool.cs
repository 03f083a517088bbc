using System;
using UnityEngine;

/// <summary>
/// Hands out its inactive children, built as prefabs in the editor, by tag and name, and takes them
/// back reset.
/// </summary>
public class ObjectPool : VELTEREL_DR_Singleton<ObjectPool>, IInitCallBack
{
	public void Init(Action done)
	{
		UISplashScreen.UnRegisterSingleton(gameObject);
		done();
	}

	public GameObject GetItemFromPool(Tags.GameTags tag, string itemName)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject item = transform.GetChild(i).gameObject;
			if (!item.activeSelf && item.tag == tag.ToString() && item.name == itemName)
			{
				item.SetActive(true);
				return item;
			}
		}
		Debug.LogError("[ObjectPool] No free " + itemName + " tagged " + tag);
		return null;
	}

	public void ReturnItemToPool(GameObject item, Action onReturned = null)
	{
		foreach (IResetToDefaults r in item.GetComponentsInChildren<IResetToDefaults>(true))
		{
			r.ResetToDefaults();
		}
		item.SetActive(false);
		if (onReturned != null)
		{
			onReturned();
		}
	}
}
