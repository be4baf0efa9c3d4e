/*
 * On start, emits a random count of particles from the attached ParticleEmitter, each placed on a
 * circle in the local XY plane at a random radius and angle, with random size, energy and color
 * from the ranges.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
public class EmitParticleRing : MonoBehaviour
{

    public Vector3 localVelocity;
    public Vector3 worldVelocity;
    public Rangef amount = new Rangef(10, 20);
    public Gradient color = new Gradient();
    public Rangef energy = new Rangef(1, 3);
    public Rangef radius = new Rangef(0.9f,1.1f);
    public Rangef size = new Rangef(0.9f,1.1f);
    void Start()
    {
        // The cast truncates, so a random amount of 15.7 emits 15 particles.
        int amount = (int) (this.amount.random);
        ParticleEmitter emitter = particleEmitter;
        Transform transform = this.transform;

        Vector3 vel = localVelocity + transform.InverseTransformDirection(worldVelocity);
        for ( int i = 0; i < amount; i ++ ) {
            float r = radius.random;
            float angle = UnityEngine.Random.Range(0, Mathf.PI * 2);
            
            Vector3 offset = new Vector3(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r,0);
                

            // Random.value lies in 0..1, so Cos scales the base velocity by about 0.54 to 1; the
            // offset term adds an outward push of 0.5 to 3 times the radius.
            emitter.Emit(offset, Vector3.Scale(vel, Vector3.one * Mathf.Cos(UnityEngine.Random.value)) + offset * UnityEngine.Random.Range(0.5f, 3) , size.random, energy.random,  color.random);
        }
    }
}
