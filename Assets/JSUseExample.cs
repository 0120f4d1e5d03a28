[global::System.Serializable]
public class JSUseExample : global::UnityEngine.MonoBehaviour
{
    public JSUseExample()
    {
    }
    
    public virtual void Start()
    {
        
    }
    
    public virtual void OnGUI()
    {
        if (global::UnityEngine.GUI.Button(new global::UnityEngine.Rect((int)(10), (int)(70), (int)(200), (int)(70)), "Click"))
        {
            // SendMessage looks the method up by this exact string name on every component of this
            // object; with no receiver Unity logs an error, so spelling must match the receiver.
            this.gameObject.SendMessage("ConnectToPlaySertivce");
        }
    }
    
    /// <summary>
    /// Invoked by name through messages, so renaming breaks delivery.
    /// </summary>
    public virtual void PlayerConnectd()
    {
        global::UnityEngine.Debug.Log("Player Connected Event received");
    }
    
    public virtual void PlayerDisconected()
    {
        global::UnityEngine.Debug.Log("Player Disconected Event received");
    }
    
    public virtual void Main()
    {
    }
}
