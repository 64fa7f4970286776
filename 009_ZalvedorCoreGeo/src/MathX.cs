/*
 * Static numeric helpers for geographic angle work: squaring, converting between degrees and
 * radians, wrapping angles into a fixed range, clamping, and finding the min or max of many
 * values. Each nullable overload treats null as 0 and hands off to its non-nullable twin. The one
 * exception is the nullable Sqr, which passes null through. The Limit overloads and ToAngle are
 * extension methods, so they can be chained on a value, as in x.Limit(0, 1). No state is kept, so
 * call order does not matter.
 */
using System;
using System.Linq;

namespace Zalvedor.Core.Geo
{
    public static class MathX
    {
        /// <summary>
        /// Returns null for a null input; otherwise squares the value.
        /// </summary>
        public static double? Sqr(double? val)
        {
            if (!val.HasValue)
                return null;

            return (double)val * (double)val;
        }

        public static double Sqr(double val)
        {
            return val * val;
        }

        public static double Deg(double rad)
        {
            // Multiplies by 180/π, so π gives 180; negative input stays negative and no wrapping
            // is applied.
            return rad * (180 / Math.PI);
        }

        public static double Deg(double? rad)
        {
            return Deg(rad ?? 0);
        }

        public static double Rad(double deg)
        {
            return deg * (Math.PI / 180);
        }

        public static double Rad(double? deg)
        {
            return Rad(deg ?? 0);
        }

        public static double Modulo2Pi(double val)
        {
            // Subtracts the whole number of turns nearest to val/2π, giving a result in [-π, π).
            // Example: for 4 rad, 4/2π ≈ 0.637; adding 0.5 and flooring gives 1, so the result is
            // 4 − 2π ≈ −2.283.
            return val - (Math.Floor(val * (1 / (Math.PI * 2)) + 0.5) * (Math.PI * 2));
        }

        public static double Modulo2Pi(double? val)
        {
            return Modulo2Pi(val ?? 0);
        }

        public static double NormaliseZeroTo1(double val)
        {
            // The % operator keeps the sign of the dividend, so negative input stays negative here
            // and needs the shift below; for example, -0.25 stays -0.25 and then becomes 0.75.
            val = val % 1.0;
            if (val < 0)
            {
                val = val + 1.0;
                // A tiny negative remainder plus 1.0 can round to exactly 1.0; this pulls it back
                // to 0 so the result stays in [0, 1).
                if (val >= 1)
                    val = val - 1.0;
            }
            return val;
        }

        public static double NormaliseZeroTo1(double? val)
        {
            return NormaliseZeroTo1(val ?? 0);
        }

        public static double NormaliseZeroTo360(double val)
        {
            // Same scheme as NormaliseZeroTo1 with a period of 360: 370 gives 10 and -30 gives
            // 330, so the result lies in [0, 360).
            val = val % 360;
            if (val < 0)
            {
                val = val + 360;
                if (val >= 360)
                    val = val - 360;
            }
            return val;
        }

        public static double NormaliseZeroTo360(double? val)
        {
            return NormaliseZeroTo360(val ?? 0);
        }

        public static double NormaliseZeroToN(double val, double n)
        {
            // Applies the same scheme with period n; for positive n the result lies in [0, n).
            val = val % n;
            if (val < 0)
            {
                val = val + n;
                if (val >= n)
                    val = val - n;
            }
            return val;
        }

        public static double NormaliseZeroToN(double? val, double n)
        {
            return NormaliseZeroToN(val ?? 0, n);
        }

        /// <summary>
        /// Compares against min before max; the numeric overloads below test max first, so the two
        /// disagree only when min exceeds max.
        /// </summary>
        public static T Limit<T>(this T val, T min, T max) where T : IComparable<T>
        {
            if (val.CompareTo(min) < 0) return min;
            if (val.CompareTo(max) > 0) return max;
            return val;
        }

        public static double Limit(this double val, double min, double max)
        {
            // NaN fails both comparisons and is returned unchanged.
            return val > max ? max : (val < min ? min : val);
        }

        public static int Limit(this int val, int min, int max)
        {
            return val > max ? max : (val < min ? min : val);
        }

        public static float Limit(this float val, float min, float max)
        {
            return val > max ? max : (val < min ? min : val);
        }

        public static long Limit(this long val, long min, long max)
        {
            return val > max ? max : (val < min ? min : val);
        }

        public static double MinMany(params double[] inputs)
        {
            // Seeds the running minimum from the first element; an empty array returns 0. Example:
            // MinMany(3, -1, 2) gives -1.
            var val = 0D;
            for (int i = 0; i < inputs.Length; i += 1)
            {
                if (i == 0)
                    val = inputs[i];
                else
                    val = Math.Min(val, inputs[i]);
            }
            return val;
        }

        public static float MinMany(params float[] inputs)
        {
            var val = 0F;
            for (int i = 0; i < inputs.Length; i += 1)
            {
                if (i == 0)
                    val = inputs[i];
                else
                    val = Math.Min(val, inputs[i]);
            }
            return val;
        }

        public static double MaxMany(params double[] inputs)
        {
            // Mirrors MinMany using Math.Max; an empty array likewise returns 0.
            var val = 0D;
            for (int i = 0; i < inputs.Length; i += 1)
            {
                if (i == 0)
                    val = inputs[i];
                else
                    val = Math.Max(val, inputs[i]);
            }

            return val;
        }

        public static float MaxMany(params float[] inputs)
        {
            var val = 0F;
            for (int i = 0; i < inputs.Length; i += 1)
            {
                if (i == 0)
                    val = inputs[i];
                else
                    val = Math.Max(val, inputs[i]);
            }

            return val;
        }

        public static int RoundToNearest(double d)
        {
            // The int cast truncates toward zero, so adding 0.5 to the magnitude rounds halves
            // away from zero: 2.5 gives 3, -2.5 gives -3, and 2.4 gives 2.
            if (d >= 0)
                return (int)(d + 0.5);
            else
                return -(int)(-d + 0.5);
        }

        /// <summary>
        /// Returns an Angle given a value in the given units.
        /// </summary>
        /// <param name="val"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public static Angle ToAngle(this double val, AngleUnits units = AngleUnits.Degs)
        {
            return new Angle(val, units);
        }
    }

}
