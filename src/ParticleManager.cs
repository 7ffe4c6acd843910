/*
 * Pools particle effects in a stack. A play reuses a pooled effect, or creates a new one when the
 * stack is empty. Either way it is stopped and pushed back four seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParticleManager : MonoBehaviour
{
    Stack<ParticleSystem> particles;
    public GameObject particlePrefab;
    public static ParticleManager instance;

    void Start()
    {
        instance = this;
        // 100 is only the starting capacity. The pool grows as effects are created.
        particles = new Stack<ParticleSystem>(100);
    }

    public void PlayParticle(Vector3 pos)
    {
        // If there's no more particle i can get, i will create some
        if (particles.Count == 0)
        {
            var newParticle = Instantiate(particlePrefab, pos, Quaternion.identity);

            StartCoroutine(AddAfterDie(newParticle.GetComponent<ParticleSystem>()));
        }
        // Otherwise, i use them!
        else
        {
            var particle = particles.Pop();
            particle.transform.position = pos;
            particle.Play();
            StartCoroutine(AddAfterDie(particle));
        }

    }
    IEnumerator AddAfterDie(ParticleSystem go)
    {
        // Four seconds bounds each effect's life, and the pool fills only as these waits finish.
        yield return new WaitForSeconds(4);
        go.Stop();
        particles.Push(go);
    }
}
