/// <summary>
/// Every Unity message method here is empty, so attaching this component adds no behaviour.
/// </summary>
[global::System.Serializable]
public class Trim : global::UnityEngine.MonoBehaviour
{
    public Trim()
    {
    }
    
    public virtual void Start()
    {
    }
    
    public virtual void Update()
    {
    }
    
    public virtual void Main()
    {
    }
}
