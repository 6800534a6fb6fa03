/// <summary>
/// Ability holding health that starts full in Awake and drops by each damage.
/// </summary>
public class Health : Ability {

	public float maxHealth = 100;
	public float health;

	void Awake () {
		health = maxHealth;
	}

	public void ApplyDamage (float damage, bool firstFlag, bool secondFlag) {
		health -= damage;
	}
}
