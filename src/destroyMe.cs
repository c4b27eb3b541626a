using UnityEngine;

public class destroyMe : MonoBehaviour
{
    private float timer = 0.0f;
    public float deathtimer = 10.0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled time, so a timeScale of 0 pauses the countdown.
        timer += Time.deltaTime;
        // A deathtimer of 0 or less destroys on the first Update.
        if (timer >= deathtimer)
        {
            Destroy(gameObject);
        }
    }
}
