/*
 * Solves quartic equations by reducing them to a depressed quartic and its resolvent cubic, and
 * models time intervals that can be merged, tested for overlap and cut apart. QuarticEquation
 * keeps two copies of its coefficients: the raw ones for evaluating the polynomial, and copies
 * divided by a for solving. Solve returns only finite real roots, in no particular order.
 * TimeRange stores a min/max pair with min never above max. MergeOverlapingRanges collapses a list
 * of ranges in place, and the Exclude overloads cut one range out of another range or out of a
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuarticEquation : Game.iEquationSolver
{
    /// <summary>
    /// The lowercase fields hold the coefficients divided by a, so _a is 1 and Solve can work with
    /// a monic polynomial. The uppercase fields keep the raw values that Calculate uses.
    /// </summary>
    private double _a;
    private double _b;
    private double _c;
    private double _d;
    private double _e;
    private double _A;
    private double _B;
    private double _C;
    private double _D;
    private double _E;

    public QuarticEquation(float a, float b, float c, float d, float e)
    {
        // Construction goes on after this log. Any NaN or infinite roots that follow from dividing
        // by a near-zero a are dropped at the end of Solve.
        if (GameFramework.Math.Double.DoubleExt.AreEqual(a, 0d, 0.001f))
        {
            Debug.LogError("Can't solve a quartic with a = 0 (actual value =  " + a + ")");
        }

        //Divide by A;
        _A = a;
        _B = b;
        _C = c;
        _D = d;
        _E = e;
        _a = 1d;
        _b = (double)b / (double)a;
        _c = (double)c / (double)a;
        _d = (double)d / (double)a;
        _e = (double)e / (double)a;
    }

    /// <summary>
    /// Evaluates the raw polynomial, not the divided one, so the result is a times the normalized
    /// value. For example, with a=2 and b..e=0, x=1 gives 2.
    /// </summary>
    public float Calculate(double x)
    {
        return (float)(_A * x * x * x * x + _B * x * x * x + _C * x * x + _D * x + _E);
    }

    public float Calculate(float xf)
    {
        double x = xf;
        return (float)(_A * x * x * x * x + _B * x * x * x + _C * x * x + _D * x + _E);
    }

    public override string ToString()
    {
        // Prints the normalized coefficients, so A always shows as 1.
        return string.Format("A = {0} B = {1} C= {2} D = {3} E = {4}", _a, _b, _c, _d, _e);
    }

    public List<float> Solve()
    {
        // (_)t^4 + (_)t^3 + (_)t^2 + (_)t + (_) = 0
        // (s)x^4 +       px^2 +        qx + r = 0 (substitution x - b/4s

        double bSquared = _b * _b;
        double bCubed = bSquared * _b;
        double bFourth = bCubed * _b;
        // The substitution t = x - b/4 removes the cubic term and gives y^4 + p y^2 + q y + r = 0.
        // For x^4 with b..e all 0, p, q and r are all 0.
        double p = _c - (3.0 * bSquared) / 8.0;
        double pSquared = p * p;
        double q = _d + bCubed / 8.0 - (_b * _c) / 2.0;
        double qSquared = q * q;
        double r = _e - (3.0 * bFourth) / 256.0 + (bSquared * _c) / 16.0 - (_b * _d) / 4.0;

        List<float> solutions = new List<float>(4);

        // Now construct the resolvent cubic and solve it, there is a caveat here, apparently you pick one set of roots
        // but that set must be compatible with the way the other coefficients were chosen, so try others if that doesn' work...
        CubicEquation cubicSolver1 = new CubicEquation(1, p / 2,  (pSquared - 4*r)/ 16,  -qSquared/ 64);
        CubicEquation.CubicSolutions resolventSolutions = cubicSolver1.GetSolutions();

        // Construct and Solve Quadratics...
        if (resolventSolutions.NumRealSolutions == 1)
        {
            // In this case we only have to check to see if the complex root will work, and this is sufficient...
            ComplexMath.Complex[] complexRoots = resolventSolutions.ComplexSolutons;
            // With one real resolvent root, m and n come from the complex pair. The third square
            // root is fixed as -q/(8mn) by the product rule. Only the two sign patterns built from
            // m, n and that third root are formed, and only their real parts are kept.
            ComplexMath.Complex m = ComplexMath.Complex.Sqrt(complexRoots[0]);
            ComplexMath.Complex n = ComplexMath.Complex.Sqrt(complexRoots[1]);
            ComplexMath.Complex eightMN = 8d * m * n;
            ComplexMath.Complex q1 = new ComplexMath.Complex(-q, 0);
            ComplexMath.Complex q2 = q1 / eightMN;
            ComplexMath.Complex sub = new ComplexMath.Complex(_b / (4d * _a), 0d);

            ComplexMath.Complex result1 = (m + n + q2) - sub;
            ComplexMath.Complex result2 = (-m - n + q2) - sub;
            solutions.Add((float) result1.real);
            solutions.Add((float) result2.real);

        }
        else if (resolventSolutions.NumRealSolutions == 3)
        {
            // In this case it gets a little bit trickier because multiple solutions will resolve the original...
            // Coefficients, but we only care about one of them being applicable...
            // Which reminds me, the way this is written, we only need to find 1 set of solutions, because we only ever
            // take the sqrt of the first two, which will emit the 4 combinations of roots that we need...

            double fsol1 = resolventSolutions.RealSolutons[0];
            double fsol2 = resolventSolutions.RealSolutons[1];
            double fsol3 = resolventSolutions.RealSolutons[2];

            int numPossibleSolutions = -1;
            double[] possiblesolutions = new double[2];

            if (fsol1 > 0 && numPossibleSolutions < 1)
            {
                ++numPossibleSolutions;
                possiblesolutions[numPossibleSolutions] = Math.Sqrt(fsol1);
            }
            if (fsol2 > 0 && numPossibleSolutions < 1)
            {
                ++numPossibleSolutions;
                possiblesolutions[numPossibleSolutions] = Math.Sqrt(fsol2);
            }
            if (fsol3 > 0 && numPossibleSolutions < 1)
            {
                ++numPossibleSolutions;
                possiblesolutions[numPossibleSolutions] = Math.Sqrt(fsol3);
            }

            if (numPossibleSolutions == 1)
            {
                double m = possiblesolutions[0];
                double n = possiblesolutions[1];

                // extraTerm is the third square root. The four lines below use the sign patterns
                // (+,+,+), (+,-,-), (-,+,-) and (-,-,+), which keep the product of the three roots
                // at -q/8. Each result is then shifted back by b/4.
                double extraTerm = -q / (8.0 * m * n);
                double subTerm = _b / (4.0 * _a);

                solutions.Add((float)(m + n + extraTerm - subTerm));
                solutions.Add((float)(m - n - extraTerm - subTerm));
                solutions.Add((float)(-m + n - extraTerm - subTerm));
                solutions.Add((float)(-m - n + extraTerm - subTerm));
            }
        }
        // Removes NaN and infinite roots, which a near-zero a, m or n can produce.
        solutions.RemoveAll(x => float.IsNaN(x) || float.IsInfinity(x));
        return solutions;
    }
}

public class TimeRange
{
    public bool PointRange { get; private set; }
    public float MinTime { get; private set; }
    public float MaxTime { get; private set; }

    /// <summary>
    /// Exclude leaves this gap at each cut edge, so the pieces it keeps do not share an endpoint
    /// with the excluded range.
    /// </summary>
    public static readonly float kSmallRangeValue = 0.0000001f;

    /// <summary>
    /// -1 for both bounds marks a range that has not been set.
    /// </summary>
    public TimeRange()
    {
        PointRange = true;
        MinTime = -1f;
        MaxTime = -1f;
    }

    public TimeRange(float t1)
    {
        PointRange = true;
        MinTime = t1;
        MaxTime = t1;
    }

    public TimeRange(float t1, float t2)
    {
        // Bounds within 0.00001 of each other collapse to a point range at t1.
        if (GameFramework.Math.Float.FloatExt.AreEqual(t1, t2, 0.00001f))
        {
            PointRange = true;
            MinTime = t1;
            MaxTime = t1;
        }
        else
        {
            PointRange = false;
            MinTime = Mathf.Min(t1, t2);
            MaxTime = Mathf.Max(t1, t2);
        }
    }

    public override string ToString()
    {
        return string.Format("From {0} to {1}", MinTime, MaxTime);
    }

    public void SetTimeRange(float t1, float t2)
    {
        if (GameFramework.Math.Float.FloatExt.AreEqual(t1, t2, 0.00001f))
        {
            PointRange = true;
            MinTime = t1;
            MaxTime = t1;
        }
        else
        {
            PointRange = false;
            MinTime = Mathf.Min(t1, t2);
            MaxTime = Mathf.Max(t1, t2);
        }
    }

    /// <summary>
    /// Widens this range to cover both ranges. PointRange keeps its earlier value.
    /// </summary>
    public void Merge(TimeRange range)
    {
        MinTime = Mathf.Min(MinTime, range.MinTime);
        MaxTime = Mathf.Max(MaxTime, range.MaxTime);
    }

    public bool IsValueInSet(float value)
    {
        // Both ends count as inside, with a 0.00001 tolerance.
        return  (value > MinTime || GameFramework.Math.Float.FloatExt.AreEqual(value, MinTime, 0.00001f)) && 
                (value < MaxTime || GameFramework.Math.Float.FloatExt.AreEqual(value, MaxTime, 0.00001f));
    }

    public bool IsValueInSetNotEqual(float value)
    {
        return (value > MinTime && value < MaxTime);
    }

    public static bool IsRangesOverlap(TimeRange range1, TimeRange range2)
    {
        // Two ranges overlap when either one contains an endpoint of the other. For example, (1,3)
        // and (2,5) overlap because 2 lies in (1,3).
        return range1.IsValueInSet(range2.MinTime) || range1.IsValueInSet(range2.MaxTime) ||
            range2.IsValueInSet(range1.MinTime) || range2.IsValueInSet(range1.MaxTime);
    }

    /// <summary>
    /// After sorting by MinTime, each range only needs to be checked against the running merged
    /// range. Merged ranges are the caller's own objects, changed in place by Merge. For example,
    /// (0,2),(1,3),(5,6) becomes (0,3),(5,6): (1,3) extends (0,2), then (5,6) pushes (0,3) into the
    /// list and is added itself because it is last.
    /// </summary>
    public static void MergeOverlapingRanges(ref List<TimeRange> ranges)
    {
        if (ranges.Count <= 1) return;

        List<TimeRange> orderedRanges = ranges.OrderBy(x => x.MinTime).ToList();
        ranges.Clear();

        TimeRange mergeTimeRange = orderedRanges[0];

        for (int index = 1; index < orderedRanges.Count; index++)
        {
            if (IsRangesOverlap(mergeTimeRange, orderedRanges[index]))
            {
                mergeTimeRange.Merge(orderedRanges[index]);
                if (index == (orderedRanges.Count - 1))
                {
                    ranges.Add(mergeTimeRange);
                }
                continue;
            }
            else
            {
                ranges.Add(mergeTimeRange);
                if (index == (orderedRanges.Count - 1))
                {
                    ranges.Add(orderedRanges[index]);
                }
                else
                {
                    mergeTimeRange = orderedRanges[index];
                }
            }

        }
    }

    /// <summary>
    /// For example, with range (0,10), excluding (3,5) gives (0,3-gap) and (5+gap,10). Excluding
    /// (12,15) returns (0,10) unchanged. Excluding (-1,20) returns an empty list. With inclusive
    /// set, endpoints that touch the range also count as cuts.
    /// </summary>
    public static List<TimeRange> Exclude(TimeRange excludeRange, TimeRange range, bool inclusive = false)
    {
        List<TimeRange> resultRange = new List<TimeRange>();

        bool minRange;
        bool maxRange = false;
        if (!inclusive)
        {
            minRange = range.IsValueInSetNotEqual(excludeRange.MinTime);
            maxRange = range.IsValueInSetNotEqual(excludeRange.MaxTime);
        }
        else
        {
            minRange = range.IsValueInSet(excludeRange.MinTime);
            maxRange = range.IsValueInSet(excludeRange.MaxTime);
        }

        if (minRange)
        {
            TimeRange timerange1 = new TimeRange(range.MinTime, excludeRange.MinTime - kSmallRangeValue);
            resultRange.Add(timerange1);
        }

        if (maxRange)
        {
            TimeRange timerange2 = new TimeRange(excludeRange.MaxTime + kSmallRangeValue, range.MaxTime);
            resultRange.Add(timerange2);
        }
        // The whole range is kept only when no cut falls inside it and the excluded range covers
        // neither of its ends.
        if (!minRange && !maxRange && (!excludeRange.IsValueInSet(range.MinTime) && !excludeRange.IsValueInSet(range.MaxTime)))
        {
            resultRange.Add(range);
        }

        return resultRange;
    }

    /// <summary>
    /// Applies the single-range Exclude to each range and joins all pieces in the input order.
    /// </summary>
    public static List<TimeRange> Exclude(TimeRange excludeRange, List<TimeRange> ranges, bool inclusive = false)
    {
        List<TimeRange> resultRanges = new List<TimeRange>();
        foreach (TimeRange range in ranges)
        {
            resultRanges.AddRange(Exclude(excludeRange, range, inclusive));
        }
        return resultRanges;
    }
}
