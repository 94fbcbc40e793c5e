/*
 * A text box that shows a placeholder kept in Tag while it is empty and unfocused, in italic
 * silver, centred. Once real text is shown it switches to bold blue upper-case input. _Processing
 * is set when a focus or text change begins and cleared at the end of UpdateTextBox; while it is
 * set, painting, focus loss and SetText are ignored.
 */
using System;
using System.Windows.Forms;


namespace GALTAVO.WinApps.StockStalker {
    internal class _TextBox : TextBox {
        private bool _Processing;

        protected override void OnMouseDown(MouseEventArgs oArguments) {
            // Right clicks are ignored; any other click selects all the text.
            if (oArguments.Button.Equals(MouseButtons.Right)) { return; }

            Activate();
        }

        protected override void OnGotFocus(EventArgs oArguments) {
            if (_Processing) { return; }

            _Processing = true;

            // Focus removes the placeholder, so typing starts in an empty box.
            if (Text.Equals(Tag.ToString())) { Clear(); }

            UpdateTextBox();
            Activate();
        }

        protected override void OnLostFocus(EventArgs oArguments) {
            if (_Processing) { return ; }
            
            if (!Text.Equals("")) { return; }

            Empty();
        }

        protected override void OnPaint(PaintEventArgs oArguments) {
            if (_Processing) { return; }

            base.OnPaint(oArguments);
        }

        /// <summary>
        /// The placeholder reads as "".
        /// </summary>
        internal string GetText() { return (Text.Equals(Tag.ToString()) || Text == null ? "" : Text); }

        internal void SetText(string sText) {
            if (_Processing) { return; }

            string sDisplayText = (sText.Equals("") && !Focused ? Tag.ToString() : sText);

            if (sDisplayText.Equals(Text)) { return; }

            _Processing = true;
            // Casing is reset before the text is assigned, so a placeholder keeps its own case;
            // UpdateTextBox then sets the casing again.
            CharacterCasing = CharacterCasing.Normal; 
            Text = sDisplayText;
            UpdateTextBox();
        }

        internal void Empty() { SetText(""); }

        internal void Activate() {
            Select();
            SelectAll();
        }

        internal void UpdateTextBox() {
            // Each box is given its own font, so the one replaced below is freed once it is off.
            System.Drawing.Font oOldFont = Font;

            if (Text.Equals(Tag.ToString())) {
                Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Italic);
                ForeColor = System.Drawing.Color.Silver;

                TextAlign = HorizontalAlignment.Center;
                CharacterCasing = CharacterCasing.Normal;
            }
            else {
                Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
                ForeColor = System.Drawing.Color.Blue;

                // Only the box named AddSymbolBox aligns left.
                TextAlign = (Name.Equals("AddSymbolBox") ? HorizontalAlignment.Left : HorizontalAlignment.Right);
                CharacterCasing = CharacterCasing.Upper;
            }

            oOldFont.Dispose();
            _Processing = false;
        }
    }
}
