/*
 * Picks a menu scene variant from the screen's aspect ratio. The object survives scene loads, so
 * later scenes can read the chosen variant from name.
 */
using UnityEngine;
using System;

public class Loader : MonoBehaviour {
    public Camera cam;
    public string name;
    public void Start()
    {
        DontDestroyOnLoad(gameObject);
        int width = Screen.width;
        int height = (int)cam.pixelHeight;
        // The aspect is width over height, times 100, floored: 768x1024 gives 75, which loads
        // "MenuRetina".
        float aspect = (float)width / height;
        aspect *= 100;
        aspect = (float)Math.Floor(aspect);
        Debug.Log((int) aspect);
        // The order of the tests matters. 78 has to be tested before the >= 75 band. 62 fails the
        // > 62 test and reaches its own case. Other values, such as 59 or 50, load MenuHD.
        if (aspect == 78)
        {
            name = "Retinav2";
            Application.LoadLevel("Menu" + name);
        }
        else if (aspect >= 75)//2048x1536
        {
            name = "Retina";
            Application.LoadLevel("Menu" + name);
        }
        else if (aspect > 62)
        {
            name = "SD";
            Application.LoadLevel("Menu" + name);
        }
        else if (aspect == 62)
        {
            name = "SDv2";
            Application.LoadLevel("Menu" + name);
        }
        else if (aspect == 60)
        {
            name = "HDv3";
            Application.LoadLevel("Menu" + name);
        }
        else if(aspect == 58)
        {
            name = "HDv2";
            Application.LoadLevel("Menu" + name);
        }
        else
        {
            name = "HD";
            Application.LoadLevel("Menu" + name);
        }
    }
}
