using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using Zalvedor.Core.Geo;


namespace Geometry
{
	/// <summary>
	/// Axis aligned rectangular bounds. Similar to <see cref="CylRect"/>, but optimized for containment checks and position determination besides for basic math.
	/// </summary>
	public readonly struct CylBounds
	{
		#region Fields
		private readonly double _x1; // Left
		private readonly double _y1; // Bottom
		private readonly double _x2; // Right
		private readonly double _y2; // Top

		/// <summary>
		/// NaN compares false against everything, so this instance never contains, and is never
		/// contained by, another instance.
		/// </summary>
		private static readonly CylBounds _invalid = new CylBounds( // Used to return an invalid rect. Borders are outside the plane.
			double.NaN, double.NaN, double.NaN, double.NaN );
		/// <summary>
		/// Width, height, area and half perimeter of this instance overflow to positive infinity.
		/// Its center is (0,0) because the borders cancel out.
		/// </summary>
		private static readonly CylBounds _infinity = new CylBounds( // Full bounds
			-double.MaxValue, -double.MaxValue, double.MaxValue, double.MaxValue );
		/// <summary>
		/// Because the borders are inverted, width and height are negative. Every Contains test
		/// against this instance is false, except against InfiniteBounds, whose borders are equal
		/// to these values.
		/// </summary>
		private static readonly CylBounds _empty = new CylBounds( // Delimiters are inverted, all positions exeed the bounds
			double.MaxValue, double.MaxValue, -double.MaxValue, -double.MaxValue );
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="Rectangle">Cylindrical  rectangle.</param>
		public CylBounds( CylRect Rectangle ) : this( Rectangle.X1, Rectangle.Y1, Rectangle.X2, Rectangle.Y2 )
		{
			// This rejects any non-empty rectangle whose right border lies left of its left border.
			if( !Rectangle.IsEmpty && Rectangle.X2 < Rectangle.X1 ) // Switched borders?
				throw new ArgumentException( "Specified rectangle is invalid, as x2 is lower than x1." );
		}
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="X1">Left border.</param>
		/// <param name="Y1">Bottom border.</param>
		/// <param name="X2">Right border.</param>
		/// <param name="Y2">Top border.</param>
		public CylBounds( double X1, double Y1, double X2, double Y2 )
		{
			_x1 = X1; _y1 = Y1; _x2 = X2; _y2 = Y2;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets an invalid instance.
		/// </summary>
		public static CylBounds Invalid
		{
			get { return _invalid; }
		}
		/// <summary>
		/// Gets an instance that has maximum bounding rectangle.
		/// </summary>
		public static CylBounds InfiniteBounds
		{
			get { return _infinity; }
		}
		/// <summary>
		/// Gets an instance that has empty bounds.
		/// </summary>
		public static CylBounds EmptyBounds
		{
			get { return _empty; }
		}
		/// <summary>
		/// Gets a value indicating whether at least one border is potentially incomparable to another existing numeric value.
		/// </summary>
		public bool IsEmpty
		{
			// This is true only when X1 is NaN, as in Invalid; EmptyBounds reports false.
			get { return double.IsNaN( X1 ); }
		}
		#endregion

		#region Properties (security)
		/// <summary>
		/// Gets the left border of the rectangle
		/// </summary>
		public double X1
		{
			get { return _x1; }
		}
		/// <summary>
		/// Gets the bottom border of the rectangle
		/// </summary>
		public double Y1
		{
			get { return _y1; }
		}
		/// <summary>
		/// Gets the right border of the rectangle
		/// </summary>
		public double X2
		{
			get { return _x2; }
		}
		/// <summary>
		/// Gets the top border of the rectangle
		/// </summary>
		public double Y2
		{
			get { return _y2; }
		}
		#endregion

		// Helpers
		#region Area
		internal double Area
		{
			get { return ( X2 - X1 ) * ( Y2 - Y1 ); }
		}
		internal double HalfPerimeter
		{
			get { return ( X2 - X1 ) + ( Y2 - Y1 ); }
		}
		/// <summary>
		/// Gets the width of the rectangle.
		/// </summary>
		public double Width
		{
			get { return ( X2 - X1 ); }
		}
		/// <summary>
		/// Gets the height of the rectangle.
		/// </summary>
		public double Height
		{
			get { return ( Y2 - Y1 ); }
		}
		#endregion

		#region Math
		/// <summary>
		/// Extends this instance, so it encloses both itself and the specified instance.
		/// </summary>
		/// <param name="Limit">Rectangle to unite with.</param>
		/// <returns>New united instance.</returns>
		internal CylBounds Union( in CylBounds Limit )
		{
			// Only a NaN left border counts here, so Invalid works as a neutral seed for
			// accumulating unions. Without this check Math.Min and Math.Max would carry NaN into
			// every result. EmptyBounds is not caught here, but its inverted borders lose every
			// Min/Max, so union with it also returns the other rectangle's borders.
			if( IsEmpty )
				return Limit;
			double minX = Math.Min( X1, Limit.X1 );
			double minY = Math.Min( Y1, Limit.Y1 );
			double maxX = Math.Max( X2, Limit.X2 );
			double maxY = Math.Max( Y2, Limit.Y2 );

			return new CylBounds( minX, minY, maxX, maxY );
		}

		/// <summary>
		/// Converts this instance to a plain text control string representation.
		/// </summary>
		/// <returns>Plain text representation.</returns>
		public override string ToString()
		{
			// The invariant culture keeps the decimal separator as '.' regardless of the thread
			// culture.
			return String.Format( System.Globalization.CultureInfo.InvariantCulture, "{{ x:{0};y:{1};a:{2};b:{3} }}", X1, Y1, X2, Y2 );
		}
		#endregion

		#region Position
		/// <summary>
		/// Determines whether the rectangle, that defines the point geometry, contains this object
		/// OR this object has equal point geometry. AABB collision test.
		/// </summary>
		/// <param name="Rectangle"><see cref="CylBounds"/> that is potentially containing this instance.</param>
		/// <returns>True if the rectangle containes the origin of this object OR an exactly same fitting rectangle.</returns>
		internal bool Contains( in CylBounds Rectangle )
		{
			// The borders are inclusive, so equal rectangles contain each other. A NaN border on
			// either side makes the result false.
			return
				( Rectangle.X1 <= this.X1 ) &&
				( Rectangle.Y1 <= this.Y1 ) &&
				( Rectangle.X2 >= this.X2 ) &&
				( Rectangle.Y2 >= this.Y2 );
		}
		/// <summary>
		/// Determines whether this instance encloses the specified rectangle.
		/// </summary>
		/// <param name="Rectangle"><see cref="CylBounds"/> that is potentially a child of this instance.</param>
		/// <returns>True if this instance containes the specified rectangle OR is an exactly same fitting rectangle.</returns>
		internal bool IsWithin( in CylBounds Rectangle )
		{
			// The check is reversed: this returns true when the specified rectangle lies inside
			// this instance.
			return Rectangle.Contains( in this );
		}
		internal bool HasSameCoordinates( in CylBounds Rectangle )
		{
			// This uses exact double comparison, so NaN borders never match, not even Invalid
			// against itself.
			return
				( Rectangle.X1 == this.X1 ) &&
				( Rectangle.Y1 == this.Y1 ) &&
				( Rectangle.X2 == this.X2 ) &&
				( Rectangle.Y2 == this.Y2 );
		}
		#endregion

		#region Collisions
		/// <summary>
		/// Clips the specified instance by this bounding rectangle.
		/// </summary>
		/// <param name="Rectangle">Rectangle to clip.</param>
		/// <returns>Clipped instance.</returns>
		public CylBounds Intersect( in CylBounds Rectangle )
		{
			// The result is not normalised. Disjoint inputs give X1 > X2 or Y1 > Y2, which callers
			// must check before using it.
			return new CylBounds(
				Math.Max( X1, Rectangle.X1 ),
				Math.Max( Y1, Rectangle.Y1 ),
				Math.Min( X2, Rectangle.X2 ),
				Math.Min( Y2, Rectangle.Y2 ) );
		}
		/// <summary>
		/// Gets the area that this and the specified rectangle have in common.
		/// </summary>
		/// <param name="Rectangle">Rectangle to intersect with.</param>
		/// <returns>Area of the intersection, or 0 if the rectangles don't overlap.</returns>
		internal double IntersectionArea( in CylBounds Rectangle )
		{
			// The early return is needed because Intersect on disjoint rectangles gives inverted
			// borders whose negative width and height multiply to a positive area. For example,
			// (0,0,1,1) and (2,2,3,3) would intersect to (2,2,1,1), width -1, height -1, area 1.
			// Touching edges pass this test and yield area 0.
			if( ( Y1 > Rectangle.Y2 ) || ( Y2 < Rectangle.Y1 ) || ( X1 > Rectangle.X2 ) || ( X2 < Rectangle.X1 ) )
				return 0;
			return Intersect( in Rectangle ).Area;
		}
		/// <summary>
		/// Gets the squared distance between the centers of this and the provided rectangle.
		/// </summary>
		/// <param name="Bounds">Rectangle to get the distance from.</param>
		/// <returns>Squared numeric result of the distance.</returns>
		public double CenterDistanceSquared( in CylBounds Bounds )
		{
			double x1 = ( X1 + X2 ) / 2;
			double y1 = ( Y1 + Y2 ) / 2;
			double x2 = ( Bounds.X1 + Bounds.X2 ) / 2;
			double y2 = ( Bounds.Y1 + Bounds.Y2 ) / 2;
			double x = x2 - x1;
			double y = y2 - y1;
			// The square root is skipped because comparing squared distances keeps the same order.
			// For example, centers (1,1) and (4,5) give 9 + 16 = 25.
			return ( x * x ) + ( y * y );
		}
		#endregion
	}
}
