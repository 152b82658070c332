/*
 * Emits one particle per frame from the attached ParticleSystem at a random point on a Bezier
 * curve defined by controlPoints. The curve is evaluated as a Bernstein-weighted sum of the
 * points' world positions.
 */
using UnityEngine;
using UnityEngine.ParticleSystemJobs;

//控制生成粒子的位置

public class ParticalContr : MonoBehaviour
{
    // The control points for your Bezier curve
    public Transform[] controlPoints;

    private ParticleSystem particle;


    // Update is called once per frame
    void Update()
    {
        EmitParticleOnBezierCurve();

    }

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }


    void EmitParticleOnBezierCurve()
    {
        ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();

        // Calculate a random point on the Bezier curve
        Vector3 position = CalculateBezierPoint(Random.Range(0f, 1f), controlPoints);

        // Set the position of the particle
        emitParams.position = position;

        // Emit the particle
        particle.Emit(emitParams, 1);
    }

    /// <summary>
    /// The curve degree is one less than the point count. With three points and t 0.5 the weights
    /// are 0.25, 0.5 and 0.25, so the result lies halfway between the middle point and the midpoint
    /// of the two ends.
    /// </summary>
    Vector3 CalculateBezierPoint(float t, Transform[] points)
    {
        int pointCount = points.Length - 1;

        Vector3 result = Vector3.zero;

        for (int i = 0; i < points.Length; i++)
        {
            float bernsteinPolynomial = CalculateBernsteinPolynomial(
            pointCount, i, t);

            result += points[i].position * bernsteinPolynomial;
        }

        return result;
    }

    float CalculateBernsteinPolynomial(int n, int i, float t)
    {
        return
        BinomialCoefficient(n, i)
        *
        Mathf.Pow(t, i) * Mathf.Pow(1f - t, n - i);
    }

    int BinomialCoefficient(int n, int k)
    {
        return Factorial(n) / (Factorial(k) * Factorial(n - k));
    }

    int Factorial(int number)
    {
        // This branch covers both 0 and 1, so 0! is 1 for the end terms.
        if (number <= 1)
        {
            return 1;
        }
        else
        {
            return number * Factorial(number - 1);
        }
    }
}
