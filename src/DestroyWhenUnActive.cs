/*
 * On disable, unless the linked element is locked, ends and destroys the "tagGuid" guide, restores
 * the element, then destroys itself.
 */
using UnityEngine;

public class DestroyWhenUnActive : MonoBehaviour
{
	
	public GuidElement m_element;

	void Start()
	{
	}

	void Update()
	{
	
	}

	void OnDisable()
	{
		if (m_element!=null && !m_element.mLockTarget)
		{
			// Guide teardown runs only when the object itself is inactive.
			if (!this.gameObject.active)
			{
				 
				GameObject hc = GameObject.FindGameObjectWithTag("tagGuid");
				if(hc!=null)		
					hc.GetComponent<UiGuiderWalker>().EndGuid();	
	
			
				m_element.Recover();

				if (hc != null)
					GameObject.Destroy(hc);
			}
			GameObject.Destroy(this.gameObject);
		}
	}
	
}
