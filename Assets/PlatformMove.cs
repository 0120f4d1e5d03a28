/*
 * Varies moving platforms and enemies by height. Start runs the enemy clip, Scale narrows
 * platforms as CurrentMeters grows, and StartMove gives the platform clip a random phase and
 * speed.
 */
using UnityEngine;

public class PlatformMove : IGame {

    public bool isPlatform = true;
    public bool isScale;
    public Transform pivot;
    public void Start()
    {
        // For an enemy, one IceTrap charge is used up if any remain, and that enemy's animation is
        // frozen.
        if (SpecialManager != null && !isPlatform)
        {
            animation.Play("EnemyMove");
            if (SpecialManager.IceTrapValue > 0)
            {
                SpecialManager.IceTrapValue--;
                animation.Stop();
            }
        }
    }

    public void Scale(int CurrentMeters)
    {
        if (isScale)
        {
            float x = 1;
            // Below 100 meters the width stays 1. From 100 to 199 it is 0.65–0.85, and from 200 on
            // it is 0.42–0.65.
            if (CurrentMeters >= 100 && CurrentMeters < 200)
            {
                x = Random.Range(.65f, .85f);
            }
            else if (CurrentMeters >= 200)
            {
                x = Random.Range(.42f, .65f);
            }
            pivot.localScale = new Vector3(x, 1, 1);
        }
    }
    public void StartMove(int CurrentMeters)
    {
        if (isPlatform)
        {
            animation.Play("PlatformMove");
            // A random start time keeps platforms out of step with each other.
            animation["PlatformMove"].time = Random.Range(.1f, 2);
            if (CurrentMeters <= 100)
            {
                // Heights from 101 to 149 match no band, so the clip keeps its current speed.
                animation["PlatformMove"].speed = Random.Range(.05f, .2f);
            } else if (CurrentMeters >= 150 && CurrentMeters < 300)
            {
                animation["PlatformMove"].speed = Random.Range(.2f, 1.25f);
            } else if (CurrentMeters >= 300)
            {
                animation["PlatformMove"].speed = Random.Range(1.25f, 2);
            }
        }
    }

    public void StopMove()
    {

    }
}
