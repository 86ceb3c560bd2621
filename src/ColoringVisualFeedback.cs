/*
 * Plays a short particle burst at each pixel that either texture type reports as completed. It
 * reuses a fixed pool and hides each burst again after one second. The pool must hold at least one
 * system.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColoringVisualFeedback : MonoBehaviour
{
    [SerializeField] private List<ParticleSystem> pool;

    private Dictionary<GameObject, Coroutine> hideCoroutines = new Dictionary<GameObject, Coroutine>();

    void OnEnable()
    {
        ArtTexture.OnPixelCompleted += Show;
        SandboxTexture.OnPixelCompleted += Show;
    }

    void OnDisable()
    {
        ArtTexture.OnPixelCompleted -= Show;
        SandboxTexture.OnPixelCompleted -= Show;
    }

    void Start()
    {
        this.HideAll();
    }

    void HideAll()
    {
        for (int i = 0; i < pool.Count; i++)
        {
            pool[i].gameObject.SetActive(false);
        }
    }

    void Show(IntVector2 pos, Color c)
    {
        var particle = this.GetParticleFromPool();
        particle.startColor = c;
        // Adding 0.5 centers the burst on the pixel cell, and z = -5 places it in front of the
        // art.
        particle.transform.position = new Vector3(pos.x + 0.5f, pos.y + 0.5f, -5);
        particle.gameObject.SetActive(true);
        // Any pending hide for this object is stopped, so a reused particle stays visible for the
        // full second again.
        if (hideCoroutines.TryGetValue(particle.gameObject, out Coroutine hiding))
        {
            this.StopCoroutine(hiding);
        }
        hideCoroutines[particle.gameObject] = this.StartCoroutine(this.DisableObject(particle.gameObject));
    }

    ParticleSystem GetParticleFromPool()
    {
        for (int i = 0; i < pool.Count; i++)
        {
            if (!pool[i].gameObject.activeSelf)
            {
                return pool[i];
            }
        }
        // When every particle is busy, the first one is turned off and reused, which restarts it
        // when Show activates it again.
        this.pool[0].gameObject.SetActive(false);
        return this.pool[0];
    }

    IEnumerator DisableObject(GameObject go)
    {
        yield return new WaitForSeconds(1f);
        go.SetActive(false);
    }
}
