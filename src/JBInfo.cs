/*
 * Empty MonoBehaviour; its Start and Update hooks have no body.
 */
using UnityEngine;

public class JBInfo : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
