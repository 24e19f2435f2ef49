/*
 * Produces sine samples for the liquid surfaces. Each FixedUpdate eases amplitude and frequency
 * toward their targets, advances a shared phase, and writes one sample into every 30-slot ring
 * buffer at a common write index. Buffer i is shifted by 45 × i degrees. CreateFillingUpWave sets
 * the targets from pour strength, and readers copy the latest samples with GetWaveBuffer. There
 * are two buffers at start, and CreateNewWaveBuffer adds more.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveGenerator : MonoBehaviour
{

    private List<float[]> waveBuffers;

    private int bufferCurrentIndex;
    [HideInInspector]
    public float degree;
    private float amplitude;
    /// <summary>
    /// Frequency is degrees of phase per second. Example: at 400 with a 0.02 s fixed step, the
    /// phase moves 8 degrees per step.
    /// </summary>
    private float frequency = 400;
    private float minimalAmplitude;
    private float maximalAmplitude = 1.2f;
    private float targetAmplitude;
    private float targetFrequency;
    private float amplitudeChangingSpeed = 4f;
    private float amplitudeZeroingSpeed = 1f;
    private float minimalFrequency = 400;
    private float maximalFrequency = 700;
    private float frequencyChangingSpeed = 200f;
    private float frequencyZeroingSpeed = 40;

    private void Awake()
    {
        InitializeWaveBuffer();
        targetAmplitude = 0;
    }

    public void CreateFillingUpWave(float value)
    {
        //calculating new wave amplitude
        float newAmplitude = ((maximalAmplitude - minimalAmplitude) * value) + minimalAmplitude;
        if (newAmplitude <= minimalAmplitude)
        {
            targetAmplitude = minimalAmplitude;
        }
        else
        {
            targetAmplitude = newAmplitude;
        }

        //calculating new wave frequency
        float newFrequency = ((maximalFrequency - minimalFrequency) * value) + minimalFrequency;
        if (newFrequency <= minimalFrequency)
        {
            targetFrequency = minimalFrequency;
        }
        else
        {
            targetFrequency = newFrequency;
        }
    }

    private void RecalculateWaveParameters()
    {
        // Amplitude rises at 4 per second and falls at 1 per second, snapping to the target so it
        // never overshoots. Example: 0 to 1.2 takes 0.3 s, and back takes 1.2 s.
        if (amplitude < targetAmplitude)
        {
            amplitude += amplitudeChangingSpeed * Time.fixedDeltaTime;
            if (amplitude >= targetAmplitude)
            {
                amplitude = targetAmplitude;
            }
        }
        else if (amplitude > targetAmplitude)
        {
            amplitude -= amplitudeZeroingSpeed * Time.fixedDeltaTime;
            if (amplitude <= targetAmplitude)
            {
                amplitude = targetAmplitude;
            }
        }

        if (frequency < targetFrequency)
        {
            frequency += frequencyChangingSpeed * Time.fixedDeltaTime;
            if (frequency >= targetFrequency)
            {
                frequency = targetFrequency;
            }
        }
        else if (frequency > targetFrequency)
        {
            frequency -= frequencyZeroingSpeed * Time.fixedDeltaTime;
            if (frequency <= targetFrequency)
            {
                frequency = targetFrequency;
            }
        }
    }

    //fills the buffer array with current data
    public void GetWaveBuffer(ref float[] buffer, int waveIndex)
    {
        // buffer[0] gets the newest sample, in the slot just before the write index. Older samples
        // follow, and negative indexes wrap to the end once, so up to 30 entries can be read.
        int count = buffer.Length;
        //generating waves
        for (int i = 0; i < count; i++)
        {
            int index = bufferCurrentIndex - count + i;
            if (index < 0)
            {
                index = waveBuffers[waveIndex].Length + index;
            }
            buffer[count - i - 1] = waveBuffers[waveIndex][index];
        }
    }

    private void FixedUpdate()
    {
        RecalculateWaveParameters();
        GenerateBufferEntry();
    }

    private void GenerateBufferEntry()
    {
        // Phase wraps once past 360 degrees, which keeps it bounded.
        degree += frequency * Time.fixedDeltaTime;
        if (degree > 360)
        {
            degree -= 360;
        }

        //generating waves
        for (int i = 0; i < waveBuffers.Count; i++)
        {
            // The 45 degree shift per buffer keeps neighbouring layer surfaces out of step.
            float offset = Mathf.Deg2Rad * (i * 45.0f);
            float sinFormula = Mathf.Sin((Mathf.Deg2Rad * degree) + offset) * amplitude;
            waveBuffers[i][bufferCurrentIndex] = sinFormula;
        }

        bufferCurrentIndex++;
        // 30 matches the array size made in CreateNewWaveBuffer; changing one needs the other.
        if (bufferCurrentIndex == 30)
        {
            bufferCurrentIndex = 0;
        }
    }

    private void InitializeWaveBuffer()
    {
        waveBuffers = new List<float[]>();
        CreateNewWaveBuffer(2);
    }

    public void CreateNewWaveBuffer(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            float[] buffer = new float[30];
            waveBuffers.Add(buffer);
        }
    }

    public void SpeedUpZeroingParameters()
    {
        // Amplitude zeroing is set to a fixed 4, but frequency zeroing is multiplied. Repeated
        // calls raise it from 40 to 160 to 640.
        amplitudeZeroingSpeed = 4;
        frequencyZeroingSpeed *= 4;
    }

    public float GetCurrentAmplitude()
    {
        return amplitude;
    }
}
