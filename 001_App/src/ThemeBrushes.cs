/*
 * Builds shared, frozen brushes from three settings colors and uses them to color Telerik grid
 * rows by the state of each item. ThemeBrushes reads alpha values from EmbeddedDataReader's
 * payload in its static constructor, so the payload loads before any brush exists.
 * DragDropStyleSelector builds a fresh GridViewRow style on each call, based on an application
 * resource, and adds drag settings read from the payload and a background picked for AppItem rows.
 * EmbeddedDataReader loads its byte payload once from a manifest resource and reads fixed-size
 * values or length-prefixed blocks at given offsets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.DragDrop;

namespace App
{
	internal static class ThemeBrushes
	{
		internal static SolidColorBrush AccentBrush;

		internal static SolidColorBrush HoverBrush;

		internal static SolidColorBrush PressedBrush;

		internal static SolidColorBrush ErrorBrush;

		internal static SolidColorBrush SelectedBrush;

		internal static SolidColorBrush IdleBrush;

		internal static SolidColorBrush BaseBrush;

		static ThemeBrushes()
		{
			// Only the low byte of each value survives the cast to byte; for example, 384 (0x180)
			// becomes alpha 128.
			int accentAlpha = EmbeddedDataReader.ReadInt32(492);
			Color accentColor = Color.FromArgb(
				(byte)accentAlpha,
				AppSettings.BorderColor.R,
				AppSettings.BorderColor.G,
				AppSettings.BorderColor.B);
			int hoverAlpha = EmbeddedDataReader.ReadInt32(496);
			Color hoverColor = Color.FromArgb(
				(byte)hoverAlpha,
				AppSettings.HeaderColor.R,
				AppSettings.HeaderColor.G,
				AppSettings.HeaderColor.B);
			int pressedAlpha = EmbeddedDataReader.ReadInt32(500);
			Color pressedColor = Color.FromArgb(
				(byte)pressedAlpha,
				AppSettings.HighlightColor.R,
				AppSettings.HighlightColor.G,
				AppSettings.HighlightColor.B);

			// Freezing makes each brush read-only and usable from any thread, so one static
			// instance can serve every row.
			AccentBrush = new SolidColorBrush(accentColor);
			FreezeIfPossible(AccentBrush);
			HoverBrush = new SolidColorBrush(hoverColor);
			FreezeIfPossible(HoverBrush);
			PressedBrush = new SolidColorBrush(pressedColor);
			FreezeIfPossible(PressedBrush);
			// These brushes keep the settings colors unchanged, alpha included, unlike the three
			// translucent ones above.
			ErrorBrush = new SolidColorBrush(AppSettings.BorderColor);
			FreezeIfPossible(ErrorBrush);
			SelectedBrush = new SolidColorBrush(AppSettings.HeaderColor);
			FreezeIfPossible(SelectedBrush);
			IdleBrush = new SolidColorBrush(AppSettings.HighlightColor);
			FreezeIfPossible(IdleBrush);
			BaseBrush = new SolidColorBrush(GrayTextColor.Get());
			FreezeIfPossible(BaseBrush);
		}

		private static void FreezeIfPossible(Freezable freezable)
		{
			// Freeze throws on a Freezable that cannot be frozen, so CanFreeze is checked first.
			if (freezable.CanFreeze)
			{
				freezable.Freeze();
			}
		}
	}

	public sealed class DragDropStyleSelector : StyleSelector
	{
		public DragDropStyleSelector()
		{
		}

		public override Style SelectStyle(object item, DependencyObject container)
		{
			// A new Style on each call keeps the setters added below from reaching other rows;
			// BasedOn is null when the keyed resource is not a Style.
			Style style = new Style(
				typeof(GridViewRow),
				ResourceByKey.Get(
					ApplicationResources.Get(CurrentApplication.Get()),
					StringTable.ReadString(2338)) as Style);
			// Any nonzero payload value turns captured drag on.
			style.Setters.Add(new Setter(DragDropManager.AllowCapturedDragProperty, EmbeddedDataReader.ReadInt32(504) != 0));
			style.Setters.Add(new Setter(DragDropManager.TouchDragTriggerProperty, (TouchDragTrigger)EmbeddedDataReader.ReadInt32(508)));
			// Items that are not an AppItem get only the drag setters.
			AppItem appItem = item as AppItem;
			if (appItem != null)
			{
				Brush background = BaseRowBrush.Fill;
				// The first check that matches picks the background; with none, the base brush stays.
				if (!StaticHolder067.c346ceda8bbdb86cf1d909e3fcced6f6d(appItem))
				{
					background = ThemeBrushes.IdleBrush;
				}
				else if ((int)SelectionStateReader.Get(appItem) == EmbeddedDataReader.ReadInt32(512))
				{
					background = ThemeBrushes.SelectedBrush;
				}
				else if (!TaskScheduler.c346ceda8bbdb86cf1d909e3fcced6f6d(appItem))
				{
					background = ThemeBrushes.ErrorBrush;
				}
				// The base brush's Fill may be null, and then no background setter is added.
				if (background != null)
				{
					style.Setters.Add(new Setter(Control.BackgroundProperty, background));
				}
			}
			return style;
		}
	}

	internal sealed class EmbeddedDataReader
	{
		internal static readonly byte[] Payload;

		internal readonly int Size;

		static EmbeddedDataReader()
		{
			if (Payload == null)
			{
				string text = "Q2F0ZW5jJQ==";
				byte[] bytes = Convert.FromBase64String(text);
				text = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				// The stream comes from the executing assembly under the decoded name, and its
				// contents become the payload.
				System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				Payload = PackedResourceReader.ReadPayloadSafe(97L, stream);
			}
		}

		public EmbeddedDataReader()
		{
		}

		internal static int ReadInt32(int offset)
		{
			// Offsets are byte positions in Payload, and BitConverter throws if fewer than four
			// bytes remain after the offset.
			return BitConverter.ToInt32(Payload, offset);
		}

		internal static long ReadInt64(int offset)
		{
			return BitConverter.ToInt64(Payload, offset);
		}

		internal static float ReadSingle(int offset)
		{
			return BitConverter.ToSingle(Payload, offset);
		}

		internal static double ReadDouble(int offset)
		{
			return BitConverter.ToDouble(Payload, offset);
		}

		/// <summary>
		/// Reads a big-endian length whose top bits set its size, then copies that many bytes into
		/// destination starting at index 0.
		/// </summary>
		internal static void CopyPrefixedBlock(Array destination, int offset)
		{
			int length = 0;
			// With the high bit clear, one byte holds a length from 0 to 127; for example, 0x05
			// gives 5.
			if ((Payload[offset] & 128) == 0)
			{
				length = Payload[offset];
				offset++;
			}
			else if ((Payload[offset] & 64) == 0)
			{
				// With bits 10, two bytes hold a 14-bit length; for example, 0x81 0x02 gives (0x01
				// << 8) | 0x02 = 258.
				length = (Payload[offset] & -129) << 8;
				length |= Payload[offset + 1];
				offset += 2;
			}
			else
			{
				// With bits 11, four bytes hold a 30-bit length, and & -193 clears both flag bits.
				length = (Payload[offset] & -193) << 24;
				length |= Payload[offset + 1] << 16;
				length |= Payload[offset + 2] << 8;
				length |= Payload[offset + 3];
				offset += 4;
			}
			// A zero length copies nothing and leaves destination untouched.
			if (length < 1)
			{
				return;
			}
			// BlockCopy counts bytes, so destination must be a primitive array with room for
			// length bytes.
			Buffer.BlockCopy(Payload, offset, destination, 0, length);
		}
	}
}
