/*
 * Builds a closed GraphicsPath that traces a rectangle clockwise on screen, starting at its
 * top-left. Each corner named in the flags is drawn as a quarter-circle arc of the given radius,
 * and each other corner is drawn as two straight segments meeting at a right angle. Every overload
 * funnels into the six-integer Create, supplying RectangleCorners.All when no corners are passed
 * and a radius of 5 when none is given.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

namespace GrayPlayer
{
	/// <summary>
	/// Abstract only to prevent instances; all members are static factories.
	/// </summary>
	public abstract class RoundedRectangle
	{
		/// <summary>
		/// Flags let corners combine with bitwise OR, and All is the OR of all four bits.
		/// </summary>
		[Flags]
		public enum RectangleCorners
		{
			None = 0,
			TopLeft = 1,
			TopRight = 2,
			BottomLeft = 4,
			BottomRight = 8,
			All = 0xF
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static GraphicsPath Create(int x, int y, int width, int height, int radius, RectangleCorners corners)
		{
			// Worked example: x=10, y=20, width=100, height=50 and radius=5 give right=110 and
			// bottom=70, inner edges at 15, 25, 105 and 65, diameter 10, arcLeft 100 and arcTop
			// 60.
			int right = x + width;
			int bottom = y + height;
			int innerRight = right - radius;
			int innerBottom = bottom - radius;
			int innerLeft = x + radius;
			int innerTop = y + radius;
			int diameter = radius * 2;
			int arcLeft = right - diameter;
			int arcTop = bottom - diameter;
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.StartFigure();
			// Either branch ends at (innerLeft, y), the point where the top edge starts, so the
			// figure stays continuous whichever corners are rounded.
			if ((corners & RectangleCorners.TopLeft) == RectangleCorners.TopLeft)
			{
				graphicsPath.AddArc(x, y, diameter, diameter, 180f, 90f);
			}
			else
			{
				graphicsPath.AddLine(x, innerTop, x, y);
				graphicsPath.AddLine(x, y, innerLeft, y);
			}
			graphicsPath.AddLine(innerLeft, y, innerRight, y);
			if ((corners & RectangleCorners.TopRight) == RectangleCorners.TopRight)
			{
				graphicsPath.AddArc(arcLeft, y, diameter, diameter, 270f, 90f);
			}
			else
			{
				graphicsPath.AddLine(innerRight, y, right, y);
				graphicsPath.AddLine(right, y, right, innerTop);
			}
			// The right edge runs between the two inset points, whose gap is height minus twice
			// the radius.
			graphicsPath.AddLine(right, innerTop, right, innerBottom);
			if ((corners & RectangleCorners.BottomRight) == RectangleCorners.BottomRight)
			{
				graphicsPath.AddArc(arcLeft, arcTop, diameter, diameter, 0f, 90f);
			}
			else
			{
				graphicsPath.AddLine(right, innerBottom, right, bottom);
				graphicsPath.AddLine(right, bottom, innerRight, bottom);
			}
			graphicsPath.AddLine(innerRight, bottom, innerLeft, bottom);
			if ((corners & RectangleCorners.BottomLeft) == RectangleCorners.BottomLeft)
			{
				graphicsPath.AddArc(x, arcTop, diameter, diameter, 90f, 90f);
			}
			else
			{
				graphicsPath.AddLine(innerLeft, bottom, x, bottom);
				graphicsPath.AddLine(x, bottom, x, innerBottom);
			}
			graphicsPath.AddLine(x, innerBottom, x, innerTop);
			// Closing joins the last point (x, innerTop) back to the starting corner.
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners corners)
		{
			return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, corners);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static GraphicsPath Create(int x, int y, int width, int height, int radius)
		{
			return Create(x, y, width, height, radius, RectangleCorners.All);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static GraphicsPath Create(Rectangle rect, int radius)
		{
			return Create(rect.X, rect.Y, rect.Width, rect.Height, radius);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static GraphicsPath Create(int x, int y, int width, int height)
		{
			// Default radius is 5.
			return Create(x, y, width, height, 5);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static GraphicsPath Create(Rectangle rect)
		{
			return Create(rect.X, rect.Y, rect.Width, rect.Height);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static GraphicsPath Create(RectangleF rect)
		{
			// The cast truncates each coordinate toward zero.
			return Create((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
		}
	}
}
