/// <summary>
/// Particle counts passed to Particle.SetParticle. Each count spawns a left and a right particle.
/// </summary>
public enum EParticleCode
{
	EPC_EFFECT = 5,
}
