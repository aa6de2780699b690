/*
 * Equation in one float variable: Calculate evaluates it at x, and Solve returns its solutions as
 * a list.
 */
using System.Collections.Generic;

namespace Game {
	public interface iEquationSolver {
		float Calculate(float x);

		List<float> Solve();
	}
}
