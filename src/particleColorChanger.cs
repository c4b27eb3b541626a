/*
 * Every frame, in edit mode too, copies each entry's gradient into the colour-over-lifetime module
 * of every particle system listed in that entry.
 */
using UnityEngine;

[ExecuteInEditMode]
public class particleColorChanger : MonoBehaviour
{
    public colorChange[] colorChangeList;

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < colorChangeList.Length; i+=1) {
            for (int j = 0; j <  colorChangeList[i].colored_ParticleSystem.Length; j += 1) {
                // The module is a handle onto the particle system, so setting color on it takes
                // effect without assigning the module back.
                var col = colorChangeList[i].colored_ParticleSystem[j].colorOverLifetime;
                col.color = colorChangeList[i].customer_Gradient;
            }
        }
    }

    [System.Serializable]
    public class colorChange
    {
        public string Name;
        public ParticleSystem[] colored_ParticleSystem;
        public Gradient customer_Gradient;
    };
}
