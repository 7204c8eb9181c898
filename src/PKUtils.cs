/*
 * Empty Unity MonoBehaviour whose constructor, Start and Update do nothing.
 */
using UnityEngine;


public class PKUtils : MonoBehaviour
{
    public PKUtils()
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }

}
