/*
 * Draws a Click button on each GUI pass and, when it is pressed, sends a message to this
 * GameObject's components; two other handlers only log connection events.
 */
using UnityEngine;

[System.Serializable]
public class JSUseExample : MonoBehaviour
{
    public JSUseExample()
    {
    }
    
    public virtual void Start()
    {
        
    }
    
    public virtual void OnGUI()
    {
        if (GUI.Button(new Rect(10, 70, 200, 70), "Click"))
        {
            // Unity's SendMessage calls a method of this name on every component attached to this
            // GameObject.
            this.gameObject.SendMessage("ConnectToPlaySertivce");
        }
    }
    
    public virtual void PlayerConnectd()
    {
        Debug.Log("Player Connected Event received");
    }
    
    public virtual void PlayerDisconected()
    {
        Debug.Log("Player Disconected Event received");
    }
    
    public virtual void Main()
    {
    }
}
