using UnityEngine;

/// <summary>
/// The player's seat: all seat behaviour from JBHub, plus the Draw and Stand buttons.
/// </summary>
public class JBMainHub : JBHub
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OnDraw()
	{
		MonoSingleton<JBGame>.Instance.onPlit(this.userId, JBPlayer.JBPlitType.SPLT);
	}

	public void OnStand()
	{
		MonoSingleton<JBGame>.Instance.onPlit(this.userId, JBPlayer.JBPlitType.STAND);
	}
}
