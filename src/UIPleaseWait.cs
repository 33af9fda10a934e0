/*
 * Gives global access to the scene's single please-wait transition, found on first use and
 * forgotten when disabled.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;

public class UIPleaseWait : UITransition
{
	static UIPleaseWait pInstance = null;
	
	public static UIPleaseWait instance{
		get{
			if(pInstance == null){
				pInstance = (UIPleaseWait) FindObjectOfType(typeof(UIPleaseWait));
			}
			
			return pInstance;
		}
	}
	
	private void OnDisable()
	{
		pInstance = null;
	}
}
