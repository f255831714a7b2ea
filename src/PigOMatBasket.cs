using UnityEngine;

/// <summary>
/// The Pig-O-Mat's basket while it holds a pig: hits wear it down, and at 0 the machine lets the pig
/// go. It flashes as the driver does.
/// </summary>
public class PigOMatBasket : PigOMatGobo
{
	public int currentHealth;

	public override void GetDamage(int value, Vector3 contact, bool crit = false)
	{
		currentHealth -= value;
		DamageFlash();

		if (currentHealth <= 0)
		{
			pigOMat.GetComponent<PigOMat2000>().DropPig();
		}
	}
}
