/*
 * Holds the parts of one player visual and pauses or resumes its effects. Pause and Resume act on
 * ParticleSystems found on the direct children of the first child, and on this object's Animator
 * if it has one.
 */
using UnityEngine;

public class PlayerSub : MonoBehaviour {
    public GameObject square;
    public GameObject downCircle;
    public GameObject tail;
    public GameObject squareGlow;

    private Transform firstChild = null;

    void Start()
    {
        // Cached in Start, so Pause and Resume need Start to have run and at least one child to
        // exist.
        firstChild = transform.GetChild(0);
    }

    public void Pause()
    {
        int count = firstChild.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject item = firstChild.GetChild(i).gameObject;
            ParticleSystem particle = item.GetComponent<ParticleSystem>();
            if (particle == null)
            {
                continue;
            }
            particle.Pause();
        }

        Animator anim = gameObject.GetComponent<Animator>();
        if (anim != null)
            anim.speed = 0;
    }
    
    public void Resume()
    {
        int count = firstChild.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject item = firstChild.GetChild(i).gameObject;
            ParticleSystem particle = item.GetComponent<ParticleSystem>();
            if (particle == null)
            {
                continue;
            }
            particle.Play();
        }
        Animator anim = gameObject.GetComponent<Animator>();
        if (anim != null)
            anim.speed = 1;
    }
}
