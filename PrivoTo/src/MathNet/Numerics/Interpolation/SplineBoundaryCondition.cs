namespace MathNet.Numerics.Interpolation
{
    /// <summary>
    /// <para>Type of spline boundary condition (or end condition).</para>
    /// </summary>
    /// <remarks>
    /// <para>Splines are constructed from multiple local polynomials
    /// over pairs of adjacent nodes (points). These local
    /// polynomials smoothly connect to a continuous function.</para>
    /// <para>
    /// The resulting continuous function globally passes through all of
    /// the provided points (knots) by design. However honoring
    /// this first order integrity constraint leaves two degrees
    /// of freedom and therefore additional end conditions are
    /// necessary to produce a unique solution.</para>
    /// </remarks>
    public enum SplineBoundaryCondition
    {
        /// <summary>
        /// <para>Set the second derivative to zero at both ends</para>
        /// </summary>
        /// <remarks>
        /// <para>
        /// Equivalent to fixed second derivatives of value zero.
        /// Sometimes called the "natural" boundary condition.
        /// </para>
        /// </remarks>
        Natural = 0,

        /// <summary>
        /// <para>Set the first and last segments to be quadratic</para>
        /// </summary>
        /// <remarks>
        /// <para>
        /// Effectively results in the second derivatives at both ends
        /// to equal the adjacent one. Can also be interpreted as
        /// a special case of a parabolically terminated spline with
        /// k=0 at both boundaries.</para>
        /// </remarks>
        ParabolicallyTerminated,

        /// <summary>
        /// <para>Set the first derivative at both ends</para>
        /// </summary>
        /// <remarks>
        /// <para>
        /// Result is similar to linear extrapolation at both ends
        /// (equivalent to fixed first derivatives).</para></remarks>
        FirstDerivative,

        /// <summary>
        /// <para>Set the second derivative at both ends</para>
        /// </summary>
        SecondDerivative,
    }
}
