using Game;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents y = a x^2 + b x + c.
/// </summary>
public class QuadraticEquation : iEquationSolver 
{
    public QuadraticEquation(float a, float b, float c)
    {
        _a = a;
        _b = b;
        _c = c;
    }

    public override string ToString()
    {
        return string.Format("A = {0} B = {1} C= {2}", _a, _b, _c);
    }

    public float Calculate( float x )
    {
        return _a * x * x + _b * x + _c;
    }

    /// <summary>
    /// Solves for y = 0 and returns the real roots in ascending order. When a and b are both zero,
    /// the linear branch yields NaN or infinity, which is filtered out, leaving an empty list.
    /// </summary>
    public List<float> Solve()
    {
        List<float> roots = new List<float>(2);
        float solution1, solution2;
        uint result = Solve(0, out solution1, out solution2);
        switch(result) 
        {
            case 1: roots.Add(solution1); break;
            case 2: roots.Add(solution1); roots.Add(solution2); break;
        }

        // Remove any invalid solutions
        roots.RemoveAll(delegate(float x) {
            return Single.IsNaN(x) || Single.IsInfinity(x);
        });

        return roots;
    }
	/// <summary>
	/// Convenience method to allow you not to have to set the equation to 0. Done
	/// by simply setting y to the value you want.
	/// </summary>
	/// <param name="y">Value you want to solve for x to be</param>
	/// <param name="solution1">First solution if 1 or 2 solutions returned</param>
	/// <param name="solution2">Second solution if 2 solutions returned</param>
	/// <returns>0 if no solutions, 1 if one solution and 2 if two solutions.</returns>
    public uint Solve(float y, out float solution1, out float solution2)
    {
        uint numSolutions = 0;
        solution1 = 0.0f;
        solution2 = 0.0f;
        // This is an exact comparison. A tiny nonzero a still goes through the quadratic formula.
        if (_a == 0.0f)
        {
            // Beware divide by zero
            solution1 = (y - _c) / _b;
            numSolutions = 1;
        }
        else
        {
            // This is the discriminant of a x^2 + b x + (c - y) = 0. For example, a = 1, b = 0, c
            // = 0 and y = 4 give 16, so the roots are -2 and 2.
            float rootSquared = (_b * _b - 4.0f * _a * (_c - y));
            if (rootSquared > 0.0f) 
            {
                // 2 Real roots, plus or minus
                numSolutions = 2;
                float root = Mathf.Sqrt(rootSquared);
                float doubleA = _a + _a;
                // With a negative a, dividing by 2a reverses the order, so the minus-root solution
                // can be the larger one.
                solution1 = (-_b - root) / doubleA;
                solution2 = (-_b + root) / doubleA;
                // Sort results
                if (solution2 < solution1) Utilities.Swap(ref solution1, ref solution2);
            }
            else if (rootSquared < 0.0f) 
            {
                // No real roots
                numSolutions = 0;
            } 
            else 
            {
                // 1 root - happens when rootSquared is zero
                numSolutions = 1;
                // This is the double root at the vertex. It is reached only when the discriminant
                // is exactly zero.
                solution1 = -_b / (_a + _a);
            }
        }
        return numSolutions;
    }

    private float _a;
    private float _b;
    private float _c;
}
