/*
 * Destroys its own GameObject on the first frame its ParticleSystem stops being alive.
 */
using UnityEngine;

public class CParticleAutoDestroy : MonoBehaviour
{
    ParticleSystem ps;
    public void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }
    public void Update()
    {
        if (ps && !ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
