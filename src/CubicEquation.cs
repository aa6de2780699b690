using Game;
using GameFramework.Math.Double;
using ComplexMath;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Cubic Equation.
/// </summary>
public class CubicEquation: iEquationSolver
{

	private double _a;
	private double _b;
	private double _c;
	private double _d;


	public CubicEquation (double a, double b, double c, double d)
	{
		_a = a;
		_b = b;
		_c = c;
		_d = d;
	}

	public CubicEquation (float a, float b, float c, float d)
	{
		_a = a;
		_b = b;
		_c = c;
		_d = d;
	}

	#region Constants

	static readonly double sqrRoot3 = Math.Sqrt(3);

	#endregion Constants


	public override string ToString ()
	{
		return String.Format ("A = {0} B = {1} C= {2} D = {3}", _a, _b, _c, _d);
	}

	public double Calculate(double x)
	{
		return (_a*x*x*x + _b*x*x +_c*x + _d);
	}

	public float Calculate(float x)
	{
		return (float)(_a*x*x*x + _b*x*x +_c*x + _d);
	}


	/// <summary>
	/// Solve Cubic Equation in the form A*(x)^3 + B*(x)^2 + C*(x) + D = 0
	/// Will return a List of Floats contain all possible real solutions for the Cubic Equation
	/// </summary>
	/// <returns>The solve.</returns>
	public List<float> Solve()
	{
		return (GetSolutions().RealSolutionList);
	}

	/// <summary>
	/// Gets the Solutions for the Cubic Function in the form A*(x)^3 + B*(x)^2 + C*(x) + D = 0, 
	/// </summary>
	/// <returns>The solutions.</returns>
	public CubicSolutions GetSolutions()
	{
		CubicSolutions solutions = new CubicSolutions();
		double aSquared = _a*_a;
		double aCubed = aSquared * _a;
		
		double bSquared = _b*_b;
		double bCubed = bSquared * _b;

		// x = t - b/3a reduces the equation to t^3 + p t + q = 0. _a must be nonzero, or the
		// divisions yield infinity or NaN.
		double p = ((3 * _c / _a) - (bSquared / aSquared)) / 3.0;
		double pCubed = p * p * p;

		double q = (((2 * bCubed) / aCubed) - (9 * _b * _c) / aSquared + 27 * _d / _a) / 27;
		double qSquared = q*q;

		// A positive value gives one real root and two complex roots. Zero or below gives three
		// real roots.
		double discriminant = (qSquared / 4.0) + (pCubed / 27);

		// With p = q = 0 the triple root is -cbrt(d/a), which equals -b/3a.
		if (DoubleExt.AreEqual(p, 0) && DoubleExt.AreEqual(q, 0))
		{
			// Only 1 solution, which is q^1/3
			double sol1 = _d / _a;
			double solMain = (sol1).SignedRoot(3) * -1.0;
			
			solutions = new CubicSolutions(solMain, solMain, solMain);
		}
		else if (DoubleExt.AreLessThanOrEqual(discriminant, 0))
		{
			double main = _b / (3 * _a);
			// This equals -p^3/27, so r is nonnegative whenever p is not positive.
			double rSquared = (qSquared / 4.0) - discriminant;
			double r = rSquared.SignedRoot(2);
			double rCubedRoot = r.SignedRoot(3);
			// This is the trigonometric method for three real roots, where theta lies in [0, pi]. A
			// discriminant just above zero (within the tolerance) puts the cosine just past 1.
			double theta = Math.Acos(Math.Max(-1.0, Math.Min(1.0, -(q / (2.0 * r)))));
			double divisor = theta / 3.0;

			double r1 = rCubedRoot * -1;
			double cosDivisor = Math.Cos(divisor);
			double sinDivisor = Math.Sin(divisor);
			double sqrRoot3 = CubicEquation.sqrRoot3;

			double mainMinus = main * -1.0;
			double sol1 = (2 * rCubedRoot * cosDivisor) - main;
			double sol2 = ((r1 * (cosDivisor + sqrRoot3 * sinDivisor))) + mainMinus;
			double sol3 = ((r1 * (cosDivisor - sqrRoot3 * sinDivisor))) + mainMinus;


			solutions = new CubicSolutions(sol1, sol2, sol3);
		}
		else if (discriminant > 0)
		{
			double rSquared = discriminant.SignedRoot(2);
			double sol1 = (-(q / 2.0) + rSquared).SignedRoot(3);
			double sol2 = (-(q / 2.0) - rSquared).SignedRoot(3);

			// This is Cardano's real root, u + v - b/3a.
			double sol3 = (sol1 + sol2) - (_b / (3.0 * _a));
			
			Complex complex1;
			Complex complex2;
			
			// This is -(sol1 + sol2)/2 - b/3a
			double complexPart1 = -(sol1 + sol2) / 2.0 - _b / (3.0 * _a);
			// This is (sol1 - sol2) * sqrt(3) / 2
			double complexPart2 = (sol1 - sol2) * sqrRoot3 / 2.0;
			
			complex1 = new Complex(complexPart1, complexPart2);
			complex2 = new Complex(complexPart1, -complexPart2);
			
			solutions = new CubicSolutions(sol3, complex1, complex2);
		}
		
		// If the discriminant is NaN, no branch matches and an empty result is returned.
		return solutions;
	}
	
	public class CubicSolutions
	{
		private Complex[] _complexSolutions;
		private List<double> _realSolutions;
		
		public CubicSolutions()
		{
			NumRealSolutions = 0;
			_realSolutions = new List<double>();
		}
		
		public CubicSolutions(double sol1, double sol2, double sol3)
		{
			NumRealSolutions = 3;
			// Roots are rounded to float precision. Repeated roots stay as separate entries.
			_realSolutions = new List<double>(3){(float)sol1, (float)sol2, (float)sol3};
		}
		
		public CubicSolutions(double sol1, Complex sol2, Complex sol3)
		{
			NumRealSolutions = 1;
			_realSolutions = new List<double>(1){(float)sol1};
			_complexSolutions = new Complex[]{sol2, sol3};
			HasComplexSolutions = true;
		}
		
		public int NumRealSolutions { get; private set; }
		
		public bool HasComplexSolutions { get; private set; }
		
		public double[] RealSolutons { get { return _realSolutions.ToArray(); } }
		
		public Complex[] ComplexSolutons { get { return _complexSolutions; } }
		
		public List<float> RealSolutionList
		{
			get
			{
				List<float> list = _realSolutions.Select(i => (float)i).ToList();

				// NaN and infinite roots are dropped, so Solve can return fewer values than
				// NumRealSolutions.
				list.RemoveAll(x => Double.IsNaN(x) || Double.IsInfinity(x));

				return list;
			}
		}
	}
}
