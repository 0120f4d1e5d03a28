/*
 * Forwards a button's OnEvent call to the target as a named SendMessage, and logs when no target
 * is set.
 */
using UnityEngine;

public class ButtonMessage : MonoBehaviour, EventListener {
	
	public Transform target;
	public SendMessageOptions options;
	public string message;
	
	public void OnEvent()
	{
		if (target)
		{
			target.SendMessage(message, options);
		}
		else
		{
			Debug.Log("Btn: " + transform.name + " nie ma podpiętego targetu dla SendMessage");
		}
	}
}
