/*
 * Plays a clip a set number of times at a fixed interval, then removes itself. PlaySoudEffect adds
 * an AudioSource to the UI camera's object and plays the first shot; Update then replays on each
 * interval until the count is reached.
 */
using UnityEngine;



public class PlaySoundEffectManyTimes_Script : MonoBehaviour
{
    
    int m_Count;
    /// <summary>
    /// Starts at 1 because PlaySoudEffect already plays the first shot.
    /// </summary>
    int m_Index = 1;
    float m_OnceDuration;
    float m_CurrentTime;


    AudioClip m_Clip;
    AudioSource m_AudioSouce;
     

    bool m_Start;

    public void PlaySoudEffect(AudioClip clip,  float onceDuration, int count)
    { 

        GameObject go = SelriRexCamera.GetUIMainCamera().gameObject;

            m_AudioSouce = go.AddComponent<AudioSource>();
        m_AudioSouce.panLevel = 0;

        m_Clip = clip;
        m_OnceDuration = onceDuration;
        m_Count = count;
        m_Start = true;

       
        m_AudioSouce.PlayOneShot(m_Clip, 1f);

    } 
    
    void Update()
    {
        if (m_Start)
        {
            m_CurrentTime += Time.deltaTime;
            if (m_CurrentTime >= m_OnceDuration)
            {
                m_CurrentTime = 0;
                m_Index++;

                
                if (m_Index <= m_Count)
                    m_AudioSouce.PlayOneShot(m_Clip, 1f);
            }
            // With count 3, shots play at index 1, 2 and 3, and cleanup runs when the index
            // reaches 4. With a count of 0 or less, only the first shot plays before cleanup.
            if (m_Index > m_Count)
            {
                Destroy(this);
                Destroy(m_AudioSouce);
            }
        }
    }
   
}
