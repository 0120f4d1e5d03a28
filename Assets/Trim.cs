/*
 * A MonoBehaviour whose Start, Update and Main methods all have empty bodies.
 */
using UnityEngine;

[System.Serializable]
public class Trim : MonoBehaviour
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
