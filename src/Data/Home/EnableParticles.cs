/*
 * Plays the assigned particle systems while this object's renderer is seen by any camera, and
 * stops them all once no camera sees it.
 */
using UnityEngine;

namespace VallaTra.Data.Home
{
    public class EnableParticles : MonoBehaviour
    {
        [SerializeField] private ParticleSystem[] particles;

        private void OnBecameVisible()
        {
            for (int i = 0; i < particles.Length; i++)
            {
                // Systems that are already playing are skipped, so they do not restart mid-effect.
                if (!particles[i].isPlaying)
                {
                    particles[i].Play();
                }
            }
        }
    
        private void OnBecameInvisible()
        {
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].Stop();
            }
        }
    }
}
