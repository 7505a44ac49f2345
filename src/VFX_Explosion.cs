using UnityEngine;

public class VFX_Explosion : MonoBehaviour
{
    public float duration;
    float timeCounter;

    // Start is called before the first frame update
    void Start()
    {
        // duration becomes the longest main duration among the child particle systems, and never
        // drops below the inspector value.
        foreach (Transform childTransform in transform)
        {
            // Every child must have a ParticleSystem.
            float time = childTransform.GetComponent<ParticleSystem>().main.duration;
            if(time > duration)
            {
                duration = time;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        timeCounter += Time.deltaTime;
        // This uses scaled time, so pausing also halts the countdown to self-destruction.
        if(timeCounter >= duration)
        {
            timeCounter = 0f;
            Destroy(gameObject);
        }
    }

    void OnEnable()
    {
        timeCounter = 0f;
    }
}
