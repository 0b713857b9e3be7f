/*
 * Drives a ColorTool as a user would, reaching its private controls by field name through
 * reflection. It calls the protected OnValidating, OnScroll and OnPopup methods to stand for
 * leaving a box, dragging a slider and opening the menu. The tests then compare tool.Color and the
 * box texts with the expected values. xUnit builds a fresh instance, and so a fresh tool, for each
 * test.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ColorLibrarian.Tests {
	public class ColorToolTests {
		ColorTool tool = new ColorTool();

		/// <summary>
		/// A misspelt field name makes GetField return null, and the test fails with
		/// NullReferenceException.
		/// </summary>
		T Part<T>( string name ) {
			return (T)typeof( ColorTool ).GetField( name, BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( tool );
		}

		/// <summary>
		/// The method is looked up on the runtime type, so the control's own protected handler runs
		/// and raises its event.
		/// </summary>
		static void Raise( object target, string method, EventArgs e ) {
			target.GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( target, new object[] { e } );
		}

		string Text( string box ) {
			return Part<TextBox>( box ).Text;
		}

		/// <summary>
		/// Only Text is set and Validating is not raised, so any colour change that follows comes
		/// from reacting to the text change.
		/// </summary>
		void Type( string box, string text ) {
			Part<TextBox>( box ).Text = text;
		}

		void Leave( string box, string text ) {
			Type( box, text );
			Raise( Part<TextBox>( box ), "OnValidating", new CancelEventArgs() );
		}

		/// <summary>
		/// Setting Value from code does not raise Scroll, so OnScroll is called by hand after it.
		/// </summary>
		void Scroll( string slider, int value ) {
			TrackBar bar = Part<TrackBar>( slider );
			bar.Value = value;
			Raise( bar, "OnScroll", EventArgs.Empty );
		}

		void AssertColor( int r, int g, int b ) {
			Assert.Equal( Color.FromArgb( r, g, b ), tool.Color );
		}

		[Fact]
		public void RedSliderSetsItsChannelAndTheBoxesFollow() {
			tool.Color = Color.FromArgb( 0, 20, 30 );
			// With red at 10, the boxes should show "010" and "0A", and the full hex 0A141E for
			// 10, 20, 30.
			Scroll( "R", 10 );
			Assert.Equal( "010", Text( "RDec" ) );
			Assert.Equal( "0A", Text( "RHex" ) );
			Assert.Equal( "0A141E", Text( "Hex" ) );
			Assert.Equal( "010, 020, 030", Text( "Dec" ) );
			AssertColor( 10, 20, 30 );
		}

		[Fact]
		public void BrightnessShiftsByItsStepAndKeepsChannelsInRange() {
			tool.Color = Color.FromArgb( 250, 100, 5 );
			// From the centre 128 to 138, green and blue gain 10 while red stays at 250 instead of
			// passing 255. Moving on to 133 takes 5 off each channel, so each step is the change
			// since the last slider position.
			Scroll( "trackBar1", 138 );
			AssertColor( 250, 110, 15 );
			Scroll( "trackBar1", 133 );
			AssertColor( 245, 105, 10 );
		}

		[Fact]
		public void TypingOneChannelSetsItAndBadValuesLeaveTheColour() {
			tool.Color = Color.FromArgb( 10, 20, 30 );
			// Lowercase hex is accepted. "G1" is not hex and 300 is above 255, so both leave the
			// colour as it was.
			Type( "GHex", "ff" );
			Type( "BDec", "100" );
			AssertColor( 10, 255, 100 );
			Type( "RHex", "G1" );
			Type( "RDec", "300" );
			AssertColor( 10, 255, 100 );
			Type( "RDec", "040" );
			AssertColor( 40, 255, 100 );
		}

		[Fact]
		public void HexBoxTakesSixDigitsAndAppliesGoodTextAfterBad() {
			// A leading # is accepted, and after the bad "GG0000" a later good value still
			// applies.
			Type( "Hex", "#0A141E" );
			AssertColor( 10, 20, 30 );
			Type( "Hex", "GG0000" );
			AssertColor( 10, 20, 30 );
			Type( "Hex", "00FF00" );
			AssertColor( 0, 255, 0 );
		}

		[Fact]
		public void DecBoxTakesThreePartsAndAppliesGoodTextAfterBad() {
			Type( "Dec", "010, 020, 030" );
			AssertColor( 10, 20, 30 );
			Type( "Dec", "300, 000, 000" );
			AssertColor( 10, 20, 30 );
			Type( "Dec", "001, 002, 003" );
			AssertColor( 1, 2, 3 );
		}

		[Fact]
		public void LeavingABoxPadsOrCutsIt() {
			// Leaving a box pads short input with leading zeros to two or three digits and cuts
			// longer input. In "12,5" the missing blue part becomes 000, and the colour follows.
			Leave( "RHex", "F" );
			Assert.Equal( "0F", Text( "RHex" ) );
			Leave( "GDec", "7" );
			Assert.Equal( "007", Text( "GDec" ) );
			Leave( "BDec", "0456" );
			Assert.Equal( "045", Text( "BDec" ) );
			Leave( "Hex", "FF" );
			Assert.Equal( "FF0000", Text( "Hex" ) );
			Leave( "Dec", "12,5" );
			Assert.Equal( "012, 005, 000", Text( "Dec" ) );
			AssertColor( 12, 5, 0 );
		}

		[Fact]
		public void ReverseInvertsAndFlipsItsCaption() {
			tool.Color = Color.FromArgb( 10, 20, 30 );
			// Reverse gives 255 minus each channel, so 10, 20, 30 becomes 245, 235, 225. The
			// caption is spelt backwards and swaps back on the second click.
			Part<MenuItem>( "menuItem1" ).PerformClick();
			AssertColor( 245, 235, 225 );
			Assert.Equal( "e&sreveR", Part<MenuItem>( "menuItem1" ).Text );
			Part<MenuItem>( "menuItem1" ).PerformClick();
			AssertColor( 10, 20, 30 );
			Assert.Equal( "Rever&se", Part<MenuItem>( "menuItem1" ).Text );
		}

		[Fact]
		public void RandomChangesTheColour() {
			tool.Color = Color.FromArgb( 10, 20, 30 );
			Part<MenuItem>( "menuItem2" ).PerformClick();
			Color c = tool.Color;
			Assert.NotEqual( Color.FromArgb( 10, 20, 30 ), c );
			// The hex box must show the random colour as two uppercase hex digits per channel.
			Assert.Equal( c.R.ToString( "X2" ) + c.G.ToString( "X2" ) + c.B.ToString( "X2" ), Text( "Hex" ) );
		}

		[Fact]
		public void UndoAndRedoStepThroughTheHistory() {
			tool.Color = Color.FromArgb( 10, 20, 30 );
			// The history holds 10,20,30, then 245,235,225, then 10,20,30. Back returns to the
			// middle entry and Forward to the end. Random after Back drops the redo entry.
			tool.Reverse();
			tool.Reverse();
			tool.Back();
			AssertColor( 245, 235, 225 );
			Assert.True( tool.CanRedo );
			tool.Forward();
			AssertColor( 10, 20, 30 );
			Assert.False( tool.CanRedo );
			tool.Back();
			tool.Random();
			Assert.False( tool.CanRedo );
		}

		[Fact]
		public void PopupEnablesUndoAndRedoFromTheHistory() {
			ContextMenu menu = Part<ContextMenu>( "contextMenu1" );
			Raise( menu, "OnPopup", EventArgs.Empty );
			// On a fresh tool menuItem4 and menuItem5, the undo and redo items, start disabled.
			// After two reverses only undo becomes enabled.
			Assert.False( Part<MenuItem>( "menuItem4" ).Enabled );
			Assert.False( Part<MenuItem>( "menuItem5" ).Enabled );
			tool.Reverse();
			tool.Reverse();
			Raise( menu, "OnPopup", EventArgs.Empty );
			Assert.True( Part<MenuItem>( "menuItem4" ).Enabled );
			Assert.False( Part<MenuItem>( "menuItem5" ).Enabled );
		}

		[Fact]
		public void SettingColorAppliesItAndRecentresBrightness() {
			// The slider is moved away from the centre first, so the test can show that setting
			// Color puts it back at 128.
			Scroll( "trackBar1", 200 );
			tool.Color = Color.FromArgb( 1, 2, 3 );
			Assert.Equal( "010203", Text( "Hex" ) );
			Assert.Equal( "001, 002, 003", Text( "Dec" ) );
			Assert.Equal( 128, Part<TrackBar>( "trackBar1" ).Value );
		}
	}
}
