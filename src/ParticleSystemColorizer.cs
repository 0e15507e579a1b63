/*
 * Colours the sibling ParticleSystem. The setColor methods change the start colour for new
 * particles and also recolour particles already alive, keeping each one's alpha. setAlpha and
 * getColor work on the start colour only.
 */
using UnityEngine;

public class ParticleSystemColorizer : Colorizer 
{
    private ParticleSystem particleSystem;
    /// <summary>
    /// Copies live particles into a buffer sized to maxParticles, overwrites their RGB and writes
    /// back the same count. A new array is allocated on each call.
    /// </summary>
    public static void SetCurrentParticleColor(ParticleSystem particleSystem, Color color)
    {
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.maxParticles];
        // GetParticles returns how many slots it filled; only those are changed and written back.
        int numParticlesAlive = particleSystem.GetParticles(particles);

        for (int i = 0; i < numParticlesAlive; ++i)
        {
            Color c = particles[i].color;
            c.r = color.r;
            c.g = color.g;
            c.b = color.b;
            particles[i].color = c;
        }
        particleSystem.SetParticles(particles, numParticlesAlive);
    } 

    public override void setColor(Color c)
    {
        if (particleSystem == null) {
            particleSystem = gameObject.GetComponent<ParticleSystem> ();
        }
        color = c;
        particleSystem.startColor = color;
        SetCurrentParticleColor(particleSystem, color);
    }

    public override void setColor(float r, float g, float b)
    {
        if (particleSystem == null)
        {
            particleSystem = gameObject.GetComponent<ParticleSystem>();
        }
        color.r = Mathf.Clamp01(r);
        color.g = Mathf.Clamp01(g);
        color.b = Mathf.Clamp01(b);
        // Alpha comes from the current start colour, so a tint leaves transparency alone.
        color.a = particleSystem.startColor.a;
        particleSystem.startColor = color;
        SetCurrentParticleColor(particleSystem, color);
    }

    /// <summary>
    /// Particles already emitted keep their alpha; only new ones get the change.
    /// </summary>
    public override void setAlpha(float a)
    {
        if (particleSystem == null) {
            particleSystem = gameObject.GetComponent<ParticleSystem> ();
        }
        Color c = particleSystem.startColor;
        c.a = Mathf.Clamp01 (a);
        particleSystem.startColor = c;
    }

    public override Color getColor()
    {
        if (particleSystem == null) {
            particleSystem = gameObject.GetComponent<ParticleSystem> ();
        }
        return particleSystem.startColor;
    }
}
