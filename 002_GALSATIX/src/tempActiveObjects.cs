/*
 * When another collider enters this trigger and the component is enabled, toggles the active state
 * of each object in GOList.
 */
using UnityEngine;
using System.Collections.Generic;

public class tempActiveObjects : MonoBehaviour
{
	public List<GameObject> GOList;

	void OnTriggerEnter(Collider other)
	{
		if(!this.enabled)
		{
			return;
		}

        for (int i = 0; i < GOList.Count; i++)
        {
            GameObject tempGo = GOList[i];
            tempGo.SetActive(!tempGo.active);
        }
	}
}
