using System;
using System.Collections;
using System.Drawing;

namespace ColorLibrarian {
	/// <summary>
	/// The colour history of ColorTool: the recorded colours in order and a position at the
	/// current one.
	/// </summary>
	public class UndoStack {
		ArrayList colors = new ArrayList();
		int pos = -1;

		/// <summary>
		/// Records c as the new current entry and drops the entries ahead of it. Recording the
		/// colour that already stands at the current position changes nothing, so ColorTool can
		/// record the colour that Undo has just restored and Redo still works.
		/// </summary>
		public void Do( Color c ) {
			if ( pos >= 0 && Current == c ) {
				return;
			}
			colors.RemoveRange( pos + 1, colors.Count - pos - 1 );
			colors.Add( c );
			pos++;
		}

		/// <summary>
		/// Steps back one entry when there is one, and returns the current colour.
		/// </summary>
		public Color Undo() {
			if ( CanUndo ) {
				pos--;
			}
			return Current;
		}

		/// <summary>
		/// Steps forward one entry when there is one, and returns the current colour.
		/// </summary>
		public Color Redo() {
			if ( CanRedo ) {
				pos++;
			}
			return Current;
		}

		public bool CanUndo {
			get { return pos > 0; }
		}

		public bool CanRedo {
			get { return pos < colors.Count - 1; }
		}

		// Color.Empty while nothing is recorded.
		Color Current {
			get { return pos < 0 ? Color.Empty : (Color)colors[pos]; }
		}
	}
}
