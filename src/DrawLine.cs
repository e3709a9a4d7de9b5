/*
 * Singleton wrapper around a LineRenderer that sets the line's points and colour and fades it out.
 * SetLineColor records the chosen colour in lineColorTemp, which the fade later uses as its
 * starting colour. RevertLine resets the material to opaque white after a fade.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DrawLine : MonoBehaviour
{
    public static DrawLine _instance;

    public LineRenderer lineRenderer;

    /// <summary>
    /// Last colour set by SetLineColor. It stays the default transparent black until SetLineColor
    /// is called.
    /// </summary>
    private Color lineColorTemp;

    void Awake ()
    {
        _instance = this;
    }

    public void Draw(List<Vector3> pointList)
    {
        int pointCount = pointList.Count;
        // Setting positionCount first drops any points left over from a longer previous path.
        lineRenderer.positionCount = pointCount;
        for (int i = 0; i < pointCount; i++)
        {
            lineRenderer.SetPosition(i, pointList[i]);           
        }
    }

    public void SetLineColor(LineColor lineColor) {
        switch (lineColor)
        {
            case LineColor.White:
                lineRenderer.startColor = Color.white;
                lineRenderer.endColor = Color.white;
                lineColorTemp = Color.white;
                break;
            case LineColor.Green:
                lineRenderer.startColor = Color.green;
                lineRenderer.endColor = Color.green;
                lineColorTemp = Color.green;
                break;
            case LineColor.Yellow:
                lineRenderer.startColor = Color.yellow;
                lineRenderer.endColor = Color.yellow;
                lineColorTemp = Color.yellow;
                break;
            case LineColor.Red:
                lineRenderer.startColor = Color.red;
                lineRenderer.endColor = Color.red;
                lineColorTemp = Color.red;
                break;
            case LineColor.Blue:
                // Custom blue; the three-argument Color constructor gives it alpha 1.
                lineRenderer.startColor = new Color (55.0f/255.0f , 159.0f/255.0f,1.0f);
                lineRenderer.endColor =  new Color (55.0f/255.0f , 159.0f/255.0f,1.0f);
                lineColorTemp =  new Color (55.0f/255.0f , 159.0f/255.0f,1.0f);
                break;
        }
    }

    public void LineFadeOut (float durativeTime){
        // Started by name so that StopCoroutine(string) in StopLineFadeOutCoroutine can stop it,
        // since that overload only matches coroutines started by name.
        StartCoroutine ("LineFadeOutCoroutine",durativeTime);
    }

    public void StopLineFadeOutCoroutine() {
        StopCoroutine ("LineFadeOutCoroutine");
        Renderer rendererTemp = transform.GetComponent<Renderer>();
    }

    /// <summary>
    /// Splits the fade into 40 steps, each lowering alpha by 1/40 and waiting durativeTime/40. A
    /// 2-second fade therefore steps every 0.05 s from alpha 1 to about 0. It changes the material
    /// colour, not the LineRenderer's start and end colours.
    /// </summary>
    IEnumerator LineFadeOutCoroutine (float durativeTime){
        int circleTime = 40;
        float coroutineTime = durativeTime / circleTime;
        float alphaOffset = 1.0f / circleTime;

        Renderer myRenderer = transform.GetComponent<Renderer>();
        Color rendererColor = lineColorTemp;


        for (int i = 0;i < circleTime;i++) {
            rendererColor.a -= alphaOffset;
            myRenderer.material.color = rendererColor;
            yield return new WaitForSeconds (coroutineTime);
        }              
    }

    public void RevertLine() {
        Renderer myRenderer = transform.GetComponent<Renderer>();
        Color rendererColor = Color.white;
        myRenderer.material.color = rendererColor;
    }
}
