using UnityEngine;

/// <summary>
/// Takes all seat behaviour from JBHub; its Start and Update add nothing.
/// </summary>
public class JBMainHub : JBHub
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
