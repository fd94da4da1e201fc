/*
 * Draws a set of images around a tiltable ellipse onto a bitmap that becomes this picture box's
 * Image. Each image is sized by how close it sits to a front angle, and nearer images are painted
 * last so they overlap the rest. A rotation timer calls rotateTray, which advances the shared tray
 * angle and calls RefreshTrayImage. That redraw stores each entry's angle, size and position on
 * the rotatingTray_PicBox entries and in a back-to-front copy of the array, which the mouse
 * handlers then hit-test. Adding or deleting images re-spaces the slots evenly and restarts the
 * timer, and a resize timer delays size changes before setAutoResize recomputes the geometry.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PicTray
{
	public class classPicTray_V2 : PictureBox
	{

		#region "Mouse Response Section"

		/// <summary>
		/// Runs once, tmrResize.Interval after the last size change, because it switches itself off
		/// first; with AutoSize left at none it only stops.
		/// </summary>
		private void tmrResize_Tick(object sender, EventArgs e)
		{
			tmrResize.Enabled = false;
			if (AutoSize != enuAutoSize.none)
				setAutoResize();
		}

		/// <summary>
		/// Turning the timer off and on restarts its countdown, so a drag that raises many
		/// SizeChanged events leads to a single setAutoResize call.
		/// </summary>
		private void classPicTray_V2_SizeChanged(object sender, EventArgs e)
		{
			tmrResize.Enabled = false;
			tmrResize.Enabled = true;
		}

		/// <summary>
		/// Derives the ellipse, image-size, front and centre settings from the current Width and
		/// Height for the chosen AutoSize layout; none leaves everything as it is.
		/// </summary>
		public void setAutoResize()
		{
			int intEstimatedStartOffset = 0;
			switch (AutoSize)
			{
				#region "enuAutoSize.BottomRight, .TopRight, .TopLeft, .BottomLeft:"
				case enuAutoSize.BottomRight:
				case enuAutoSize.TopRight:
				case enuAutoSize.TopLeft:
				case enuAutoSize.BottomLeft:
					Options.Rotation.disable();
					Options.PopUpClickPic = false;
					Options.Ellipse.Radius_Height = (int)(Height * 0.2);
					Options.Ellipse.Radius_Width = (int)(Width * 0.4);
					// arcTan returns an angle in [0, 2π), and the EllipseAngle setter wraps the
					// negated value back into that range. For Width 200 and Height 300,
					// arcTan(200, 270) is about 0.933, so the stored tilt is about 5.35.
					Options.Ellipse.Angle = -arcTan(Width, Height * 0.9);
					// The four corners share one layout; only the Mirror setting differs, because
					// RefreshTrayImage flips the whole finished bitmap.
					switch (AutoSize)
					{
						case enuAutoSize.BottomRight: Mirror = enuMirror.vertical; break;
						case enuAutoSize.BottomLeft: Mirror = enuMirror.both; break;
						case enuAutoSize.TopLeft: Mirror = enuMirror.horizontal; break;
						case enuAutoSize.TopRight: Mirror = enuMirror.none; break;
					}
					// Steeper tilts (smaller stored angles) shift the centre right. Below 5.2 the
					// full 40% of Width is used, and between 5.2 and 5.6 only a share of it. In
					// the 200 by 300 example the offset is 80 × (5.6 − 5.35) = 20, so TrayCenter
					// becomes (120, 165). Wide controls, whose tilt stays at or above 5.6, get no
					// offset.
					if (Options.Ellipse.Angle < 5.6)
					{
						double dblMaxOffset = Width * 0.4;
						if (Options.Ellipse.Angle < 5.2)
							intEstimatedStartOffset = (int)(dblMaxOffset);
						else
							intEstimatedStartOffset = (int)(dblMaxOffset * (5.6 - Options.Ellipse.Angle));
					}
					Options.Front.UserSet = enuFrontUserSet.none;
					Options.ImageSize.Height_MinMax = new classMinMax(10, (int)(Height * 0.5));
					Options.Front.Angle = Options.Ellipse.Angle;
					Options.TrayCenter = new Point((int)(Width * 0.5) + intEstimatedStartOffset, (int)(Height * 0.55));
					Options.Rotation.enable();
					break;
				#endregion

				#region "enuAutoSize.Top, .Bottom:"
				case enuAutoSize.Top:
				case enuAutoSize.Bottom:
					if (AutoSize == enuAutoSize.Bottom) Mirror = enuMirror.vertical;
					else Mirror = enuMirror.none;
					// Front angle 3π/2 has a sine of -1, which places the front at the top of the
					// unflipped bitmap; Bottom's vertical mirror moves it to the bottom.
					Angle = 0.0;
					Options.ImageSize.Height_MinMax = new classMinMax(25, (int)(Height * 0.7));
					Options.Ellipse.Angle = 0;
					Options.Ellipse.Radius_Height = (int)(Height * 0.25);
					Options.Ellipse.Radius_Width = (int)(Width * 0.4);
					Options.TrayCenter = new Point((int)(Width * 0.5), (int)(Height * 0.65));
					Options.Front.Angle = 3 * Math.PI / 2;
					Options.Rotation.enable();
					break;
				#endregion

				#region "enuAutoSize.Right, .Left:"
				case enuAutoSize.Right:
				case enuAutoSize.Left:
					if (AutoSize == enuAutoSize.Right) Mirror = enuMirror.horizontal;
					else Mirror = enuMirror.none;
					Angle = 0.0;
					Options.ImageSize.Height_MinMax = new classMinMax(25, (int)(Height * 0.7));
					Options.Ellipse.Angle = 0;
					Options.Ellipse.Radius_Height = (int)(Height * 0.25);
					Options.Ellipse.Radius_Width = (int)(Width * 0.4);
					Options.TrayCenter = new Point((int)(Width * 0.57), (int)(Height * 0.5));
					// Front angle π points left on the unflipped bitmap; Right's horizontal mirror
					// moves it to the right.
					Options.Front.Angle = Math.PI;
					Options.Rotation.enable();
					break;
				#endregion
			}
		}

		private Boolean IndexIsValidPic(Int32 index)
		{
			// Because & binds tighter than &&, both bounds are checked only once Tray is known to
			// be non-null. The no-selection value -1 fails the lower bound.
			return (Tray != null && index >= 0 & index < Tray.Length);
		}

		/// <summary>
		/// Front steering and click selection run first, so the popup acts on the image just hit. A
		/// click on empty space yields -1, which setSelectedImage ignores, so the previous
		/// selection stays in place.
		/// </summary>
		public void classPicTray_V2_MouseClick(object sender, MouseEventArgs e)
		{
			if (frontUserSet == enuFrontUserSet.Tray_Mouse_click)
				setFrontByMouseEventArgs(e);

			if (selectionMode == enuSelectionMode.click)
				setSelectedImage(getImageIndexAtPoint(e));

			if (IndexIsValidPic(intSelectedImageIndex))
			{
				if (SelectionMode == enuSelectionMode.click)
				{
					setSelectedImage(getImageIndexAtPoint(e));
				}

				if (bolPopUpClickPic)
				{
					// The tray keeps images flipped in place for mirrored drawing. These steps
					// restore the unflipped bitmap and clear the flags before the image is shown,
					// and the next RefreshTrayImage flips it again because the flags no longer
					// match Mirror.
					if (Tray[intSelectedImageIndex].FlipH)
					{
						Tray[intSelectedImageIndex].Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
						Tray[intSelectedImageIndex].FlipH = false;
					}

					if (Tray[intSelectedImageIndex].FlipV)
					{
						Tray[intSelectedImageIndex].Image.RotateFlip(RotateFlipType.Rotate180FlipX);
						Tray[intSelectedImageIndex].FlipV = false;
					}

					cLibPicBoxViewer cViewer = new cLibPicBoxViewer(Tray[intSelectedImageIndex].Image, Tray[intSelectedImageIndex].caption);
					cViewer.resizeToFitImage();
				}
			}
		}

		/// <summary>
		/// Returns the Index of the topmost image under the mouse, or -1. The point is first mapped
		/// back into unflipped bitmap coordinates, because pt and sz are recorded before the bitmap
		/// is flipped. With a horizontal mirror on a 720-wide image, a click at X 100 is tested at
		/// X 620.
		/// </summary>
		private Int32 getImageIndexAtPoint(MouseEventArgs e)
		{
			if (Tray != null && Tray.Length != 0 && Tray_Reordered != null && Tray_Reordered.Length != 0)
			{
				Point pt = new Point(e.X, e.Y);
				switch (mirror)
				{
					case enuMirror.horizontal: pt.X = Image.Width - pt.X; break;
					case enuMirror.vertical: pt.Y = Image.Height - pt.Y; break;
					case enuMirror.both: pt.X = Image.Width - pt.X; pt.Y = Image.Height - pt.Y; break;
				}
				// Walks the draw order from back to front, so the image drawn last, the one on
				// top, wins where images overlap.
				for (Int32 idx = Tray_Reordered.Length - 1; idx >= 0; idx += -1)
				{
					rotatingTray_PicBox refimg = Tray_Reordered[idx];
					// Round mode tests a circle centred on the image with a radius of half its
					// drawn width; otherwise the drawn rectangle is tested.
					if (RoundImages) 
					{
						Point ptcentre = new Point(refimg.pt.X + refimg.sz.Width / 2, refimg.pt.Y + refimg.sz.Height / 2);
						Double dist = classMath.distanceBetweenTwoPoints(ptcentre, pt);
						if (dist < (refimg.sz.Width / 2))
							return Tray_Reordered[idx].Index;
					}
					else
					{
						if (pt.X > refimg.pt.X & pt.X <= refimg.pt.X + refimg.sz.Width & pt.Y > refimg.pt.Y & pt.Y < refimg.pt.Y + refimg.sz.Height)
						{
							return Tray_Reordered[idx].Index;
						}
					}
				}
			}
			return -1;
		}

		private void classPicTray_V2_MouseMove(object sender, MouseEventArgs e)
		{

			if (frontUserSet == enuFrontUserSet.Tray_Mouse_move)
				setFrontByMouseEventArgs(e);

			if (SelectionMode == enuSelectionMode.mouseOver)
				setSelectedImage(getImageIndexAtPoint(e));
		}

		/// <summary>
		/// Out-of-range indices, including -1, leave the selection unchanged. In toSelected mode,
		/// the direction from the last redraw becomes the step sign and the timer starts; the timer
		/// stops itself once the image reaches the front.
		/// </summary>
		public void setSelectedImage(int intIndex)
		{
			if (IndexIsValidPic(intIndex))
			{
				intSelectedImageIndex = intIndex;
				if (RotationMode == enuRotationMode.toSelected)
				{
					shoDirSign = Tray[intSelectedImageIndex].shoDirToFront;
					tmrRotate.Enabled = true;
				}
			}
		}

		private void setFrontByMouseEventArgs(MouseEventArgs e)
		{
			// Turns the mouse position into a front angle relative to the ellipse tilt. The front
			// moves only when the new angle differs from the current one by more than one slot
			// spacing, 2π/N; with 8 images that is about 0.785. With an empty tray the spacing is
			// infinite, so nothing changes. When the timer is idle, rotateTray(0) redraws without
			// turning the tray.
			Double angle = arcTan(e.X - ptTrayCenter.X, e.Y - ptTrayCenter.Y);
			Double dblNewFrontAngle = angle - dblEllipseAngle;
			Double smallestAngleToFront = dblNewFrontAngle - FrontAngle;
			if (Math.Abs(smallestAngleToFront) > 2 * Math.PI / Tray.Length)
			{
				FrontAngle = dblNewFrontAngle;
				if (tmrRotate.Enabled == false)
					rotateTray(0);
			}
		}

		#endregion

		public void resetDefaultSettings()
		{
			// Set Min before Max: classMinMax ignores a Min that is not below the current Max, and
			// a Max that is not above the current Min, so the order decides whether each value is
			// accepted.
			tmrRotate.Interval = 100;
			tmrRotate.Enabled = false;
			Angle = 0;
			FrontAngle = 0;
			dblEllipseAngle = 0;
			dblEllipse_Height = 200;
			dblEllipse_Width = 200;
			ptTrayCenter = new Point(200, 200); ;
			ImageWidth_MinMax.Min = 75;
			ImageWidth_MinMax.Max = 300;
			ImageHeight_MinMax.Min = 50;
			ImageHeight_MinMax.Max = 250;
			bolPopUpClickPic = false;
		}

		#region "image operations on the tray"

		#region "Internals"
		/// <summary>
		/// Images in slot order; after each redraw, every entry's Index equals its position in this
		/// array.
		/// </summary>
		public rotatingTray_PicBox[] Tray;
		/// <summary>
		/// The same entries, ordered back to front by the last RefreshTrayImage call; read by the
		/// hit test.
		/// </summary>
		private rotatingTray_PicBox[] Tray_Reordered;
		public PicTrayOptions Options;
		/// <summary>
		/// Position of the selected image in Tray, or -1 after clearTray. Deletions do not change
		/// it, so readers check it against Tray's bounds first.
		/// </summary>
		private int intSelectedImageIndex;
		private double dblRotationStepSize;
		private Point ptTrayCenter;
		private double dblEllipse_Width;
		private double dblEllipse_Height;
		private enuSizeControl sizeControl;
		/// <summary>
		/// +1 or -1, multiplied into each rotation step; taken from the selected image's
		/// shoDirToFront.
		/// </summary>
		private short shoDirSign = 1;
		private bool _bolRoundImages = false;
		public bool RoundImages
		{
			get { return _bolRoundImages; }
			set { _bolRoundImages = value; }
		}


		#endregion

		#region "Options"
		#region "General"

		private Boolean _MakeImagesTransparent = false;
		public Color BackGroundColor
        {
            get
            {
				return BackColor;
            }
            set
            {
				BackColor = value;
            }
        }
		public Boolean MakeImagesTransparent
		{
			get { return _MakeImagesTransparent; }
			set { _MakeImagesTransparent = value; }
		}
		public enuSelectionMode SelectionMode
		{
			get { return selectionMode; }
			set { selectionMode = value; }
		}
		public enuMirror Mirror
		{
			get { return mirror; }
			set { mirror = value; }
		}
		public enuFrontUserSet FrontUserSet
		{
			get { return frontUserSet; }
			set { frontUserSet = value; }
		}
		public rotatingTray_PicBox SelectedImage
		{
			get { return IndexIsValidPic(intSelectedImageIndex) ? Tray[intSelectedImageIndex] : null; }
			set { intSelectedImageIndex = value.Index; }
		}

		#endregion

		#region "Tray Options"

		public double FrontAngle
		{
			get { return dblFrontAngle; }
			set
			{
				// Wrapped into [0, 2π); for example, -π/2 is stored as 3π/2.
				dblFrontAngle = value;
				while (dblFrontAngle < 0)
					dblFrontAngle += 2 * Math.PI;
				while (dblFrontAngle >= 2 * Math.PI)
					dblFrontAngle -= 2 * Math.PI;
			}
		}
		public double Angle
		{
			get { return dblAngle; }
			set { dblAngle = value; }
		}
		public double RotationStepSize
		{
			get { return dblRotationStepSize; }
			set { dblRotationStepSize = value; }
		}
		public Point TrayCenter
		{
			get { return ptTrayCenter; }
			set { ptTrayCenter = value; }
		}
		#endregion

		public enuAutoSize AutoSize = enuAutoSize.none;

		#region "Ellipse Options"

		public Int32 EllipseRadius_Width
		{
			get { return (int)dblEllipse_Width; }
			// Non-positive radii are ignored and the previous value is kept.
			set { if (value > 0) dblEllipse_Width = value; }
		}
		public Int32 EllipseRadius_Height
		{
			get { return (int)dblEllipse_Height; }
			set { if (value > 0) dblEllipse_Height = value; }
		}
		public double EllipseAngle
		{
			get { return dblEllipseAngle; }
			// Wrapped into [0, 2π), in the same way as FrontAngle.
			set { dblEllipseAngle = value; while (dblEllipseAngle >= 2 * Math.PI)dblEllipseAngle -= 2 * Math.PI; while (dblEllipseAngle < 0)dblEllipseAngle += 2 * Math.PI; }
		}

		#endregion

		#region "Picture Size Options"
		public enuSizeControl SizeControl
		{
			get { return sizeControl; }
			set { sizeControl = value; }
		}

		public classMinMax ImageWidth_MinMax = new classMinMax(10, 200);
		public classMinMax ImageHeight_MinMax = new classMinMax(10, 200);
		private Boolean bolPopUpClickPic = false;
		public Boolean PopUpClickPic
		{
			get { return bolPopUpClickPic; }
			set { bolPopUpClickPic = value; }
		}
		#endregion

		#region "Caption Options"
		private Boolean bolShowCaptionLabel = false;
		public Boolean ShowCaptionLabel
		{
			get { return bolShowCaptionLabel; }
			// Sets both the field and the label's visibility; RefreshTrayImage also hides the
			// label whenever nothing is selected.
			set { lblCaption.Visible = bolShowCaptionLabel = value; }
		}

		#endregion

		#region "Rotation Options"
		private enuRotationMode rotationmode = enuRotationMode.Carousel;

		public enuRotationMode RotationMode
		{
			get { return rotationmode; }
			// Starting the timer lets the new mode act at the next tick, even if rotation had
			// stopped at a selected image.
			set { rotationmode = value; tmrRotate.Enabled = true; }
		}

		#endregion

		#region "Objects"
		#region "Objects' Members"
		private enuSelectionMode selectionMode = enuSelectionMode.none;
		private enuMirror mirror = enuMirror.none;
		private enuFrontUserSet frontUserSet = enuFrontUserSet.none;

		/// <summary>
		/// Its Tick drives the animation. It switches itself off when the tray is empty, or in
		/// toSelected mode when the selected image reaches the front.
		/// </summary>
		public Timer tmrRotate = new Timer();
		public Timer tmrResize = new Timer();
		public Label lblCaption = new Label();
		#endregion


		#endregion

		#region "Tray Parameters"
		private double dblFrontAngle = 0;
		private double dblAngle = 0;
		private double dblEllipseAngle = 0;

		#endregion
		#endregion

		/// <summary>
		/// Options is created before any of its setters run, because each setter forwards into this
		/// control. Event handlers are attached last, so the Width and Height set here do not start
		/// the resize timer.
		/// </summary>
		public classPicTray_V2()
		{
			Tray = new rotatingTray_PicBox[0];

			Controls.Add(lblCaption);
			lblCaption.AutoSize = true;

			Options = new PicTrayOptions(this);
			Options.BackColor = Color.FromArgb(255, 0, 0, 0);
			Options.Mirror = enuMirror.none;
			Options.PopUpClickPic = false;
			Options.SelectionMode = enuSelectionMode.click;
			Options.TrayCenter = new Point(310, 270);
			Options.Width = 720;
			Options.Height = 500;
			Options.Rotation.StepSize = 0.0109955742875643;
			Options.Rotation.Interval = 250;
			Options.Rotation.Mode = enuRotationMode.Carousel;
			Options.Ellipse.Angle = 0;
			Options.Ellipse.Radius_Height = 131;
			Options.Ellipse.Radius_Width = 257;
			Options.Front.Angle = 0;
			Options.Front.UserSet = enuFrontUserSet.none;
			Options.ImageSize.Height_MinMax = new classMinMax(50, 250);
			Options.ImageSize.Width_MinMax = new classMinMax(75, 300);
			Options.Caption.Show = true;
			Options.Caption.Font = new Font("Microsoft Sans Serif", 8.25f);
			Options.Caption.ForeColor = Color.FromArgb(255, 255, 255, 0);
			Options.Caption.BackColor = Color.FromArgb(255, 0, 0, 0);


			tmrRotate.Tick += tmrRotate_Tick;
			// While the tray is still empty, the first tick only turns the timer off;
			// setTrayElements turns it back on when images are added.
			tmrRotate.Enabled = true;

			// adjust parameters
			tmrResize.Interval = 300;
			tmrResize.Tick += tmrResize_Tick;
			MouseMove += classPicTray_V2_MouseMove;
			MouseClick += classPicTray_V2_MouseClick;
			SizeChanged += classPicTray_V2_SizeChanged;
		}

		private void tmrRotate_Tick(object sender, EventArgs e)
		{
			// The timer stays off unless a step is taken, so returning early ends rotation. In
			// toSelected mode, the wrapped gap between the selected image and the front is
			// compared with one step; with a step of 0.01 and a gap of 0.008, the tray stops.
			tmrRotate.Enabled = false;
			if (Tray.Length != 0)
			{
				if (intSelectedImageIndex >= 0 && intSelectedImageIndex < Tray.Length)
				{
					if (rotationmode == enuRotationMode.toSelected)
					{
						Double angle = Math.Abs(Tray[intSelectedImageIndex].rotatedAngle - dblFrontAngle);
						while (angle > 2 * Math.PI) angle -= 2 * Math.PI;
						while (angle < 0) angle += 2 * Math.PI;
						if (angle <= Math.Abs(dblRotationStepSize))
							return;
					}
				}
				rotateTray();
				tmrRotate.Enabled = true;
			}
		}

		/// <summary>
		/// this function will add or subtract 2pi (that is, one full turn) to bring the angle to the (0~2Pi) range
		/// </summary>
		/// <param name="dblAngle"></param>
		/// <returns></returns>
		private double cleanAngleToTwoPi(double dblAngle)
		{
			// An angle of exactly 2π is left unchanged, because only values above it are reduced.
			const double dblTwoPi = 2 * Math.PI;
			while (dblAngle < 0) dblAngle += dblTwoPi;
			while (dblAngle > dblTwoPi) dblAngle -= dblTwoPi;
			return dblAngle;
		}

		public void enableRotate()
		{
			tmrRotate.Enabled = true;
		}
		public void disableRotate()
		{
			tmrRotate.Enabled = false;
		}

		public void clearTray()
		{
			Array.Resize(ref Tray, 0);
			Bitmap b = new Bitmap(Width, Height);
			using (Graphics g = Graphics.FromImage(b))
			{
				g.FillRectangle(new SolidBrush(BackColor), new Rectangle(0, 0, Width, Height));
			}
			Image = b;
			intSelectedImageIndex = -1;
			Refresh();
		}

		/// <summary>
		/// Wraps into the window [front, front + 2π) rather than [0, 2π), so the offset from the
		/// front always lies between 0 and 2π. With a front of 1.0, -0.5 becomes about 5.78.
		/// </summary>
		private Double cleanAngle(Double angle)
		{
			while (angle < dblFrontAngle) angle += 2 * Math.PI;
			while (angle >= dblFrontAngle + 2 * Math.PI) angle -= 2 * Math.PI;
			return angle;
		}
		/// <summary>
		/// Uses the same window but updates the variable in place; rotateTray uses it for the
		/// shared tray angle.
		/// </summary>
		private void cleanAngle(ref Double angle)
		{
			while (angle < dblFrontAngle) angle = angle + 2 * Math.PI;
			while (angle >= dblFrontAngle + 2 * Math.PI) angle = angle - 2 * Math.PI;
		}

		public void addImageToTray(Image imgNew)
		{
			addImageToTray(imgNew, "");
		}

		public void addImageToTray(Image imgNew, string strCaption)
		{
			rotatingTray_PicBox cNewPicBox = new rotatingTray_PicBox();
			// Height over width: a 400 by 200 image gives 0.5, which later derives one drawn side
			// from the other.
			cNewPicBox.aspectRatioYoverX = (double)imgNew.Height / (double)imgNew.Width;
			cNewPicBox.caption = strCaption;
			cNewPicBox.Image = imgNew;
			Array.Resize(ref Tray, Tray.Length + 1);
			Tray[Tray.Length - 1] = cNewPicBox;
			setTrayElements();
		}

		public void deleteImageFromTray()
		{
			deleteImageFromTray(intSelectedImageIndex);
		}

		public void deleteImageFromTray(int intImageToDelete)
		{
			// Shifts the later entries down one place, shrinks the array and re-spaces the slots;
			// indices outside the array, including -1, are ignored.
			if (Tray.Length != 0)
				if (intImageToDelete < Tray.Length)
					if (intImageToDelete >= 0)
					{
						for (int i = intImageToDelete; i < Tray.Length - 1; i++)
							Tray[i] = Tray[i + 1];
						Array.Resize(ref Tray, Tray.Length - 1);
						setTrayElements();
					}
		}

		/// <summary>
		/// Spaces the images evenly around the ellipse: with 4 images the slots are 0, π/2, π and
		/// 3π/2. With an empty tray the loop does not run and the rotation timer stops.
		/// </summary>
		private void setTrayElements()
		{
			int trayLength = Tray.Length;
			Double angleStep = 2 * Math.PI / trayLength;
			for (int idx = 0; idx < trayLength; idx++)
				Tray[idx].angleOnTray = idx * angleStep;
			tmrRotate.Enabled = (Tray.Length != 0);
		}

		public void rotateTray()
		{
			rotateTray(dblRotationStepSize * shoDirSign);
		}
		public void rotateTray(double dblRotationAngle)
		{
			// The sum is wrapped into the front window, so repeated steps never grow without
			// bound.
			dblAngle = dblAngle + dblRotationAngle;
			cleanAngle(ref dblAngle);
			RefreshTrayImage();
		}

		/// <summary>
		/// Width, height and none are returned as set. Any other setting fits the image into a
		/// narrow-tall box and a wide-short box and picks the dimension to scale. With limits of
		/// 75–300 by 50–250, a 400 by 200 image fits as 75 by 37 and as 100 by 50; 100 is not below
		/// 75, so height is chosen.
		/// </summary>
		private enuSizeControl getImageSizeControl(Image img)
		{
			switch (SizeControl)
			{
				case enuSizeControl.width:
				case enuSizeControl.height:
				case enuSizeControl.none:
					return sizeControl;
				default:
					Size minWidthMaxHeight = new Size(ImageWidth_MinMax.Min, ImageHeight_MinMax.Max);
					Size maxWidthMinHeight = new Size(ImageWidth_MinMax.Max, ImageHeight_MinMax.Min);
					Size sz1 = getLargestImageInLimits(img, minWidthMaxHeight);
					Size sz2 = getLargestImageInLimits(img, maxWidthMinHeight);
					return (sz2.Width < sz1.Width ? enuSizeControl.width : enuSizeControl.height);
			}
		}

		/// <summary>
		/// Returns the largest size with the image's aspect ratio that fits szLimit. Width is the
		/// limit when the box is relatively taller than the image; otherwise height is. A 400 by
		/// 200 image (ratio 0.5) in a 300 by 50 box (ratio 0.167) is limited by height, giving 100
		/// by 50.
		/// </summary>
		private Size getLargestImageInLimits(Image img, Size szLimit)
		{
			Double imgRatio = (double)(img.Height) / (double)(img.Width);
			Double boundRatio = (double)(szLimit.Height) / (double)(szLimit.Width);
			if (boundRatio > imgRatio)
			{
				return new Size(szLimit.Width, (int)(szLimit.Width * imgRatio));
			}
			else
			{
				return new Size((int)(szLimit.Height / imgRatio), szLimit.Height);
			}
		}

		public void RefreshTrayImage()
		{
			// Returns without drawing when the control has no area, since a Bitmap cannot be
			// created with a zero dimension.
			if (Width * Height < 1)
				return;
			Bitmap b = new Bitmap(Width, Height);
			Point ptSelected = new Point(0, 0);
			using (Graphics g = Graphics.FromImage(b))
			{
				using (SolidBrush br = new SolidBrush(BackColor))
					g.FillRectangle(br, new Rectangle(0, 0, b.Width, b.Height));

				// 1. Calculate the position of each image
				//-------------------------------------------
				Tray_Reordered = new rotatingTray_PicBox[Tray.Length];
				for (int k = 0; k < Tray.Length; k++)
				{
					// Each image's current angle is its fixed slot plus the tray angle, wrapped
					// into the front window.
					Tray[k].rotatedAngle = cleanAngle(dblAngle + Tray[k].angleOnTray);

					// Delta2 is the offset past the front, in [0, 2π). The stored score is its
					// distance from π, so an image at the front scores π and the opposite one
					// scores 0. The direction is +1 for offsets beyond half a turn and -1
					// otherwise.
					double dblRotatedAngle_Delta1 = (Tray[k].rotatedAngle - dblFrontAngle) - Math.PI;
					double dblRotatedAngle_Delta2 = (Tray[k].rotatedAngle - dblFrontAngle);

					Tray[k].shoDirToFront = (short)(dblRotatedAngle_Delta2 > Math.PI ? 1 : -1);
					Tray[k].dblAngularDistanceFromFront = Math.Abs(dblRotatedAngle_Delta1);
					Tray_Reordered[k] = Tray[k];
					Tray[k].Index = k;
				}

				int intIndex_MinAngularDistance;
				double dblMinAngularDistance;

				// Selection sort by ascending score: images opposite the front come first and are
				// drawn first, so images near the front are painted on top.
				for (int s = 0; s < Tray_Reordered.Length - 1; s++)
				{
					intIndex_MinAngularDistance = s;
					dblMinAngularDistance = Tray_Reordered[intIndex_MinAngularDistance].dblAngularDistanceFromFront;
					for (int j = s + 1; j < Tray_Reordered.Length; j++)
					{
						if (Tray_Reordered[j].dblAngularDistanceFromFront < dblMinAngularDistance)
						{
							dblMinAngularDistance = Tray_Reordered[j].dblAngularDistanceFromFront;
							intIndex_MinAngularDistance = j;
						}
					}
					if (intIndex_MinAngularDistance != s)
					{
						rotatingTray_PicBox tmp = Tray_Reordered[s];
						Tray_Reordered[s] = Tray_Reordered[intIndex_MinAngularDistance];
						Tray_Reordered[intIndex_MinAngularDistance] = tmp;
					}
				}

				for (int k = 0; k < Tray_Reordered.Length; k++)
				{
					// Scales between the size limits: an image at the front (score π) gets the
					// maximum and the opposite one the minimum. With width limits of 75 and 300, a
					// quarter turn from the front gives 75 + 225 × 0.5 = 187.
					Double percDis = Tray_Reordered[k].dblAngularDistanceFromFront / Math.PI;

					enuSizeControl myImageSizeControl = getImageSizeControl(Tray_Reordered[k].Image);
					switch (myImageSizeControl)
					{
						case enuSizeControl.width:
							Tray_Reordered[k].sz.Width = ImageWidth_MinMax.Min + (int)((ImageWidth_MinMax.Max - ImageWidth_MinMax.Min) * percDis);
							Tray_Reordered[k].sz.Height = (int)(Tray_Reordered[k].sz.Width * Tray_Reordered[k].aspectRatioYoverX);
							break;
						case enuSizeControl.height:
							Tray_Reordered[k].sz.Height = ImageHeight_MinMax.Min + (int)((ImageHeight_MinMax.Max - ImageHeight_MinMax.Min) * percDis);
							Tray_Reordered[k].sz.Width = (int)(Tray_Reordered[k].sz.Height / Tray_Reordered[k].aspectRatioYoverX);
							break;
						case enuSizeControl.none:
							Tray_Reordered[k].sz = Tray_Reordered[k].Image.Size;
							break;
					}

					// Takes the point on an untilted ellipse and subtracts half the size to get
					// the top-left corner. That offset is then turned by the ellipse tilt, using
					// its length and arcTan angle, and added to the tray centre.
					Point ptDelta = new Point(
						(int)(dblEllipse_Width * Math.Cos(Tray_Reordered[k].rotatedAngle)) - Tray_Reordered[k].sz.Width / 2,
						(int)(dblEllipse_Height * Math.Sin(Tray_Reordered[k].rotatedAngle)) - Tray_Reordered[k].sz.Height / 2);
					Double norm = Math.Sqrt(Math.Pow(ptDelta.X, 2) + Math.Pow(ptDelta.Y, 2));
					Double angle = arcTan(ptDelta.X, ptDelta.Y) + dblEllipseAngle;
					Tray_Reordered[k].pt = new Point(
						(int)(ptTrayCenter.X + norm * Math.Cos(angle)),
						(int)(ptTrayCenter.Y + norm * Math.Sin(angle)));

					// The selected image's offset from the centre is kept so the caption can be
					// placed after the bitmap is flipped.
					if (Tray_Reordered[k].Index == intSelectedImageIndex)
						ptSelected = new Point(Tray_Reordered[k].pt.X - ptTrayCenter.X, Tray_Reordered[k].pt.Y - ptTrayCenter.Y);

					Rectangle rectDest = new Rectangle(Tray_Reordered[k].pt.X, Tray_Reordered[k].pt.Y, Tray_Reordered[k].sz.Width, Tray_Reordered[k].sz.Height);
					Rectangle rectSource = new Rectangle(0, 0, Tray_Reordered[k].Image.Width, Tray_Reordered[k].Image.Height);

					#region "flipping part"
					// test if all flipping are in order ===>>>
					if ((((mirror == enuMirror.vertical) || (mirror == enuMirror.both)) && (Tray_Reordered[k].FlipV == false))
					  || (((mirror != enuMirror.vertical) && (mirror != enuMirror.both)) && (Tray_Reordered[k].FlipV)))
					{
						// Each image is flipped in place so it reads correctly after the whole
						// bitmap is flipped at the end. FlipV and FlipH record its current state,
						// so a flip happens only when that state differs from Mirror.
						// Rotate180FlipX amounts to a vertical flip.
						Tray_Reordered[k].Image.RotateFlip(RotateFlipType.Rotate180FlipX);
						Tray_Reordered[k].FlipV = !Tray_Reordered[k].FlipV;

					}
					if ((((mirror == enuMirror.horizontal) || (mirror == enuMirror.both)) && (Tray_Reordered[k].FlipH == false))
					  || (((mirror != enuMirror.horizontal) && (mirror != enuMirror.both)) && (Tray_Reordered[k].FlipH)))
					{
						Tray_Reordered[k].Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
						Tray_Reordered[k].FlipH = !Tray_Reordered[k].FlipH;

					}
					#endregion

					// Any drawing exception is caught and dropped, so one image that fails to draw
					// does not stop the others.
					try
					{
						if (MakeImagesTransparent)
						{
							// MakeTransparent works on a copy, leaving the tray image unchanged;
							// the copy is disposed after drawing.
							using (Bitmap sourceImg = new Bitmap(Tray_Reordered[k].Image))
							{
								sourceImg.MakeTransparent();
								g.DrawImage(sourceImg, rectDest, rectSource, GraphicsUnit.Pixel);
							}
						}
						else
						{
							g.DrawImage(Tray_Reordered[k].Image, rectDest, rectSource, GraphicsUnit.Pixel);
						}
					}
					catch (Exception)
					{
					}
				}
				#region "Mirrring"
				// The finished bitmap is flipped as a whole; Rotate180FlipNone flips both axes.
				switch (mirror)
				{
					case enuMirror.horizontal: b.RotateFlip(RotateFlipType.RotateNoneFlipX); break;
					case enuMirror.vertical: b.RotateFlip(RotateFlipType.Rotate180FlipX); break;
					case enuMirror.both: b.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
				}
				#endregion

				// The old tray picture is only ever this method's or clearTray's own bitmap; callers copy it.
				Image imgOld = Image;
				Image = b;
				if (imgOld != null) imgOld.Dispose();

				// The caption follows the selected image's recorded offset, mirrored the same way
				// as the bitmap. Unflipped, it sits just above the image and centred on it. Under
				// a vertical mirror, the image's new top is Height minus its old bottom.
				if (intSelectedImageIndex >= 0 && Tray != null && Tray.Length != 0 && intSelectedImageIndex < Tray.Length)
				{
					if ((mirror == enuMirror.vertical) || (mirror == enuMirror.both))
						lblCaption.Top = Height - ptTrayCenter.Y - ptSelected.Y - Tray[intSelectedImageIndex].sz.Height - lblCaption.Height;
					else
						lblCaption.Top = ptTrayCenter.Y + ptSelected.Y - lblCaption.Height;


					if ((mirror == enuMirror.horizontal) || (mirror == enuMirror.both))
						lblCaption.Left = Width - ptTrayCenter.X - ptSelected.X - Tray[intSelectedImageIndex].sz.Width / 2 - lblCaption.Width / 2;
					else
						lblCaption.Left = ptTrayCenter.X + ptSelected.X + (Tray[intSelectedImageIndex].sz.Width / 2 - lblCaption.Width / 2);
					lblCaption.Text = Tray[intSelectedImageIndex].caption;
					lblCaption.Visible = bolShowCaptionLabel;
					lblCaption.BringToFront();
				}
				else
					lblCaption.Visible = false;
				Refresh();
			}

		}
		/// <summary>
		/// Gives the full-circle angle of the vector (dX, dY) in [0, 2π), using Math.Atan plus a
		/// quadrant correction. For example, (-1, 1) gives π − π/4 = 3π/4 and (1, -1) gives 2π −
		/// π/4 = 7π/4. When dX is 0 the result is π/2 or 3π/2, and (0, 0) gives π/2.
		/// </summary>
		public double arcTan(double dX, double dY)
		{
			double angle = 0;
			if (dX == 0)
				if (dY < 0)
					angle = 3 * Math.PI / 2;
				else
					angle = Math.PI / 2;
			else
			{
				angle = Math.Atan(dY / dX);

				if (dX < 0)
				{
					if (dY < 0)
						angle = Math.PI + angle; //180 +..
					else
						angle = Math.PI + angle;	//180 +..
				}
				else if (dX > 0)
				{
					if (dY < 0)
						angle = 2 * Math.PI + angle; //360 +..
					else
					{ }	//0 +..
				}
			}
			return angle;
		}

		#endregion
	}

	#region "miscellaneous classes"
	/// <summary>
	/// One tray entry: the image and its caption, plus the values each RefreshTrayImage call stores
	/// on it.
	/// </summary>
	public class rotatingTray_PicBox
	{
		public double angleOnTray;
		public double rotatedAngle;
		/// <summary>
		/// The score used for drawing order and size: larger means closer to the front, with a
		/// maximum of π.
		/// </summary>
		public double dblAngularDistanceFromFront;
		/// <summary>
		/// +1 or -1: the rotation sign that brings this image to the front.
		/// </summary>
		public short shoDirToFront;
		public double aspectRatioYoverX;
		public string caption;
		/// <summary>
		/// Whether Image is currently flipped in place; compared with Mirror before each draw.
		/// </summary>
		public Boolean FlipV;
		public Boolean FlipH;
		/// <summary>
		/// Top-left corner and size from the last redraw, in unflipped bitmap coordinates.
		/// </summary>
		public Point pt;
		public Size sz;
		public Int32 Index;
		public Image Image;
	}

	/// <summary>
	/// Keeps min strictly below max. The constructor turns an invalid pair into min and min + 1, so
	/// (50, 50) becomes 50 and 51, and each setter drops any value that would break the rule.
	/// </summary>
	public class classMinMax
	{
		private int max;
		private int min;

		public classMinMax(int intMin, int intMax)
		{
			if (intMin < intMax)
			{
				max = intMax;
				min = intMin;
			}
			else
			{
				min = intMin;
				max = intMin + 1;
			}
		}
		public int Min
		{
			get { return min; }
			set { if (value < max) min = value; }
		}
		public int Max
		{
			get { return max; }
			set { if (value > min) max = value; }
		}
	}

	/// <summary>
	/// Groups the control's settings. Every property here reads or writes straight through to the
	/// control, and each sub-object holds the same control reference.
	/// </summary>
	public class PicTrayOptions
	{
		private classPicTray_V2 cLibPicTray;
		public classOptions_ImageSize ImageSize;
		public classOptions_Rotation Rotation;
		public classOptions_Ellipse Ellipse;
		public classOptions_Front Front;
		public classOptions_Caption Caption;

		public PicTrayOptions(classPicTray_V2 callingClass)
		{
			cLibPicTray = callingClass;
			ImageSize = new classOptions_ImageSize(ref cLibPicTray);
			Rotation = new classOptions_Rotation(ref cLibPicTray);
			Ellipse = new classOptions_Ellipse(ref cLibPicTray);
			Front = new classOptions_Front(ref cLibPicTray);
			Caption = new classOptions_Caption(ref cLibPicTray);

		}

		public Boolean makeImagesTransparent
		{
			get { return cLibPicTray.MakeImagesTransparent; }
			set { cLibPicTray.MakeImagesTransparent = value; }
		}
		public int Height
		{
			get { return cLibPicTray.Height; }
			set { cLibPicTray.Height = value; }
		}
		public int Width
		{
			get { return cLibPicTray.Width; }
			set { cLibPicTray.Width = value; }
		}
		public Color BackColor
		{
			get { return cLibPicTray.BackColor; }
			set { cLibPicTray.BackColor = value; }
		}
		public enuSelectionMode SelectionMode
		{
			get { return cLibPicTray.SelectionMode; }
			set { cLibPicTray.SelectionMode = value; }
		}

		public rotatingTray_PicBox SelectedImage
        {
			get { return cLibPicTray.SelectedImage; }
        }
		public enuMirror Mirror
		{
			get { return cLibPicTray.Mirror; }
			set { cLibPicTray.Mirror = value; }
		}
		public double Angle
		{
			get { return cLibPicTray.Angle; }
			set { cLibPicTray.Angle = value; }
		}
		public Point TrayCenter
		{
			get { return cLibPicTray.TrayCenter; }
			set { cLibPicTray.TrayCenter = value; }
		}

		public Boolean PopUpClickPic
		{
			get { return cLibPicTray.PopUpClickPic; }
			set { cLibPicTray.PopUpClickPic = value; }
		}


	}

	/// <summary>
	/// Forwards the ellipse radii and tilt to the control, whose setters ignore non-positive radii
	/// and wrap the angle.
	/// </summary>
	public class classOptions_Ellipse
	{
		private classPicTray_V2 cLibPicTray;

		public classOptions_Ellipse(ref classPicTray_V2 callingClass)
		{
			cLibPicTray = callingClass;
		}

		public int Radius_Width
		{
			get { return cLibPicTray.EllipseRadius_Width; }
			set { cLibPicTray.EllipseRadius_Width = value; }
		}
		public int Radius_Height
		{
			get { return cLibPicTray.EllipseRadius_Height; }
			set { cLibPicTray.EllipseRadius_Height = value; }
		}
		public double Angle
		{
			get { return cLibPicTray.EllipseAngle; }
			set { cLibPicTray.EllipseAngle = value; }
		}
	}
	#endregion


}
