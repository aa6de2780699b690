/*
 * Complex numbers held as two doubles. The operators always return a new value and never change
 * their operands, and Sqrt gives the principal root.
 */
using System;

namespace ComplexMath
{
    /// <summary>
    /// A complex number real + imag i, with the arithmetic the equation solvers need.
    /// </summary>
    public struct Complex
    {
        public double real;
        public double imag;

        public Complex(double real, double imag)
        {
            this.real = real;
            this.imag = imag;
        }

        /// <summary>
        /// The principal square root (real part not negative).
        /// </summary>
        public static Complex Sqrt(Complex c)
        {
            double modulus = Math.Sqrt(c.real * c.real + c.imag * c.imag);
            // These are the half-angle magnitudes taken from the modulus: for 3+4i the modulus is
            // 5, giving re = 2 and im = 1.
            double re = Math.Sqrt((modulus + c.real) / 2.0);
            double im = Math.Sqrt((modulus - c.real) / 2.0);
            // The root's imaginary part takes the sign of c's, so that squaring it gives back c's
            // sign; for -4 (imag 0) the result is +2i.
            return new Complex(re, c.imag < 0.0 ? -im : im);
        }

        public static Complex operator +(Complex a, Complex b)
        {
            return new Complex(a.real + b.real, a.imag + b.imag);
        }

        public static Complex operator -(Complex a, Complex b)
        {
            return new Complex(a.real - b.real, a.imag - b.imag);
        }

        public static Complex operator -(Complex a)
        {
            return new Complex(-a.real, -a.imag);
        }

        public static Complex operator *(Complex a, Complex b)
        {
            return new Complex(a.real * b.real - a.imag * b.imag, a.real * b.imag + a.imag * b.real);
        }

        public static Complex operator *(double d, Complex c)
        {
            return new Complex(d * c.real, d * c.imag);
        }

        /// <summary>
        /// Division by zero gives infinite or NaN parts, as with doubles.
        /// </summary>
        public static Complex operator /(Complex a, Complex b)
        {
            // Multiplies by b's conjugate and divides by |b|²: (1+2i)/(1+i) gives (3/2, 1/2) =
            // 1.5+0.5i.
            double denominator = b.real * b.real + b.imag * b.imag;
            return new Complex((a.real * b.real + a.imag * b.imag) / denominator,
                               (a.imag * b.real - a.real * b.imag) / denominator);
        }

        public override string ToString()
        {
            // A negative imaginary part prints with a minus sign, as "1 - 2i" rather than "1 +
            // -2i".
            return real + (imag < 0.0 ? " - " + (-imag) : " + " + imag) + "i";
        }
    }
}
