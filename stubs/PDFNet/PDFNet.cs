// Stand-in for the PDFNet renderer (namespaces pdftron.*), which no package registry serves.
// Only the members that PrintManager calls are here. The PDF is read with the PdfPig package,
// and a page is drawn as its text (each word at its place), not rendered in full.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace pdftron.Common
{
	public class PDFNetException : Exception
	{
		public PDFNetException(string message, Exception inner) : base(message, inner) { }
	}
}

namespace pdftron.PDF
{
	using pdftron.Common;

	public class Rect
	{
		public double x1, y1, x2, y2;

		public Rect(double x1, double y1, double x2, double y2)
		{
			this.x1 = x1; this.y1 = y1; this.x2 = x2; this.y2 = y2;
		}
	}

	public class PDFRasterizer
	{
		public enum Type { e_BuiltIn, e_GDIPlus }
	}

	public class PDFDoc
	{
		private PdfDocument _document;

		public PDFDoc(string fileName)
		{
			try
			{
				_document = PdfDocument.Open(fileName);
			}
			catch (Exception ex)
			{
				throw new PDFNetException(string.Format("\"{0}\" is not a PDF document: {1}", fileName, ex.Message), ex);
			}
		}

		/// <summary>Documents are opened without a password; there is nothing more to set up.</summary>
		public bool InitSecurityHandler()
		{
			return true;
		}

		public PageIterator GetPageIterator()
		{
			return new PageIterator(this, 1);
		}

		internal int PageCount
		{
			get { return _document.NumberOfPages; }
		}

		internal UglyToad.PdfPig.Content.Page GetPage(int number)
		{
			return _document.GetPage(number);
		}

		public void Close()
		{
			_document.Dispose();
		}
	}

	public class PageIterator
	{
		private PDFDoc _doc;
		private int _number;

		internal PageIterator(PDFDoc doc, int number)
		{
			_doc = doc;
			_number = number;
		}

		// The current page is read once, however often Current() is asked for it.
		private Page _current;

		public Page Current()
		{
			if (_current == null)
				_current = new Page(_doc.GetPage(_number));
			return _current;
		}

		public void Next()
		{
			_number++;
			_current = null;
		}

		/// <summary>True while the iterator stands on a page of the document.</summary>
		public bool HasNext()
		{
			return _number <= _doc.PageCount;
		}
	}

	public class Page
	{
		public enum Rotate { e_0, e_90, e_180, e_270 }

		internal UglyToad.PdfPig.Content.Page Content;

		internal Page(UglyToad.PdfPig.Content.Page content)
		{
			Content = content;
		}

		public double GetPageWidth()
		{
			return Content.Width;
		}

		public double GetPageHeight()
		{
			return Content.Height;
		}
	}

	public class PDFDraw : IDisposable
	{
		private Page.Rotate _rotate = Page.Rotate.e_0;

		public void SetPrintMode(bool printMode) { }

		public void SetRasterizerType(PDFRasterizer.Type type) { }

		/// <summary>Text is drawn as text, not rasterized, so no resolution applies.</summary>
		public void SetDPI(double dpi) { }

		public void SetRotate(Page.Rotate rotate)
		{
			_rotate = rotate;
		}

		/// <summary>
		/// Draws the page's words into rect (PDF units, 1/72 inch; y1 may be the bottom edge),
		/// scaled to fit and turned by the rotation that was set. Drawing is done in points, as
		/// libgdiplus draws text in points whatever the PageUnit says.
		/// </summary>
		public void DrawInRect(Page page, Graphics g, Rect rect)
		{
			double left = Math.Min(rect.x1, rect.x2), top = Math.Min(rect.y1, rect.y2);
			double width = Math.Abs(rect.x2 - rect.x1), height = Math.Abs(rect.y2 - rect.y1);
			double pageWidth = page.GetPageWidth(), pageHeight = page.GetPageHeight();
			int quarterTurns = (int)_rotate;
			bool turned = quarterTurns % 2 == 1;
			double scale = turned
				? Math.Min(width / pageHeight, height / pageWidth)
				: Math.Min(width / pageWidth, height / pageHeight);

			GraphicsState state = g.Save();
			try
			{
				g.PageUnit = GraphicsUnit.Point;
				g.TranslateTransform((float)left, (float)top);
				g.TranslateTransform((float)((turned ? pageHeight : pageWidth) * scale / 2), (float)((turned ? pageWidth : pageHeight) * scale / 2));
				g.RotateTransform(90 * quarterTurns);
				g.TranslateTransform((float)(-pageWidth * scale / 2), (float)(-pageHeight * scale / 2));
				foreach (Word word in page.Content.GetWords())
				{
					// The font is sized so that the word takes the width it has on the page.
					float size = (float)Math.Max(word.Letters[0].PointSize * scale, 1);
					using (Font probe = new Font(FontFamily.GenericSansSerif, size, GraphicsUnit.Point))
					{
						float measured = g.MeasureString(word.Text, probe).Width;
						if (measured > 0)
							size = Math.Max(size * (float)(word.BoundingBox.Width * scale) / measured, 1);
					}
					using (Font font = new Font(FontFamily.GenericSansSerif, size, GraphicsUnit.Point))
					{
						g.DrawString(word.Text, font, Brushes.Black, (float)(word.BoundingBox.Left * scale), (float)((pageHeight - word.BoundingBox.Bottom) * scale - size));
					}
				}
			}
			finally
			{
				g.Restore(state);
			}
		}

		public void Dispose() { }
	}
}
