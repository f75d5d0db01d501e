/**
 * カーソルを表示するグラフコントロール
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ZedGraph;

namespace MivoZa
{
    /**
 * カーソルを表示するグラフコントロール
 */
    public class CursorGraph : ZedGraphEventProc //ZedGraphに伴う強攻例外を吸収するコントロール
    {
        //定数（ガイドライン違反だが色々な箇所で、かつ読みやすくするために使っているので許容してね）
        public const int cursorMaxCount = 6;     //カーソル配列の最大数
        /// <summary>
        /// The six cursors share one array in pairs: indices 0–1 are X cursors, 2–3 are Y cursors
        /// and 4–5 are Y2 cursors. Index ranges are what OnPaint, CalcCursorScreenArea and the
        /// mouse handlers use to tell which axis a cursor belongs to.
        /// </summary>
        public const int XStartIndex = 0;        //X軸カーソル配列の先頭位置
        public const int YStartIndex = 2;        //Y軸カーソル配列の先頭位置
        public const int Y2StartIndex = 4;       //Y2軸カーソル配列の先頭位置
        public const int pairCursorCount = 2;    //対となるカーソル数

        /// <summary>
        /// One dashed, 1-pixel pen is reused for the line of every cursor on every axis.
        /// </summary>
        private Pen penDash;                     //点線幅だけを登録したペン(色は描画時にセット)

        //プロパティ
        private CursorData[] cursorData = new CursorData[cursorMaxCount]; //カーソルデータ
        /// <summary>
        /// These colours fill the small square handle of each cursor, and the enlarged handle of
        /// the selected cursor.
        /// </summary>
        protected Color crXAxis = Color.Red;                              //X軸カーソルの色
        protected Color crYAxis = Color.Blue;                             //Y軸カーソルの色
        protected Color crY2Axis = ColorTranslator.FromHtml("#F7931E");   //Y2軸カーソルの色
        /// <summary>
        /// -1 means no cursor is selected; otherwise this holds the array index (0–5) of the handle
        /// under the mouse, set by onMouseMove.
        /// </summary>
        protected int ActiveCursor { get; set; }                          //描画対象となるカーソル
        /// <summary>
        /// Set by onMouseDown only while a cursor is selected, and cleared by onMouseUp; while it
        /// is true, onMouseMove moves the selected cursor instead of testing hover.
        /// </summary>
        private bool IsDraging { get; set; }                              //カーソルドラッグ中はtrue

        /**
        * コンストラクタ
        */
        public CursorGraph()
        {
            //初期化
            for (int i = 0; i < cursorMaxCount; i++) cursorData[i].Enabled = true;   //カーソル表示ラジオボタンを表示状態で初期化
            // All cursors start enabled but not activated. OnPaint therefore places them at their
            // axis start until one is set or dragged.
            ActiveCursor = -1;                                                       //カーソル非活性
            penDash = new Pen(Color.Black);                                          //破線で描画するペン
            penDash.Width = 1;
            penDash.DashStyle = DashStyle.Dash;

            base.IsEnableVPan = false;      //縦方向へのパンを無効
            base.IsEnableWheelZoom = false; //スクロールホイールによるズームを無効
            base.IsShowContextMenu = false; //ズーム等のコンテキストメニュー表示を無効
            // While disabled, the Y2 handles are neither drawn nor found by the hover test in
            // onMouseMove.
            Y2CursorEnabled = false;        //PLY曲線には変調度カーソルが不要なので非表示で初期化

            //イベントハンドラ登録
            base.MouseDownEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(onMouseDown);
            base.MouseUpEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(onMouseUp);
            base.MouseMoveEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(onMouseMove);
        }

        /**
        * X軸カーソルの取得
        * @param index カーソルの位置[0,1]
        */
        public CursorData GetXCursor(int index)
        {
            // There is no range check here: index must be 0 or 1, because index 2 would return the
            // first Y cursor.
            return cursorData[XStartIndex + index];
        }

        /**
        * Y1軸カーソルの取得
        * @param index カーソルの位置[0,1]
        */
        public CursorData GetYCursor(int index)
        {
            return cursorData[YStartIndex + index];
        }

        /**
        * Y2軸カーソルの取得
        * @param index カーソルの位置[0,1]
        */
        public CursorData GetY2Cursor(int index)
        {
            return cursorData[Y2StartIndex + index];
        }

        /**
        * X軸カーソルの設定
        * @param index カーソルの位置[0〜イベント数]
        * @param value チャンネル番号
        */
        public void SetXCursor(int index, double value)
        {
            // The index is folded into the X pair, so for example 3 % 2 = 1 selects the second X
            // cursor. Activating the cursor makes OnPaint draw its line, and OnCursorChanged runs
            // before the repaint is requested.
            index = (index % pairCursorCount);
            cursorData[index].Activated = true;
            cursorData[index].Position = value;
            OnCursorChanged(index);
            Invalidate();
        }

        /**
        * カーソルの状態を初期化する
        */
        public void ResetCursorStatus()
        {
            // Only the hover and drag state is cleared; cursor positions and activation are kept.
            ActiveCursor = -1;
            IsDraging = false;
            Invalidate();
        }

        /**
        * X軸カーソルの表示・非表示
        */
        public bool XCursorEnabled
        {
            // The getter reads only the first cursor of the pair. The setter writes both, which
            // keeps the pair equal as long as they are changed only through this property.
            get { return cursorData[XStartIndex].Enabled; }
            set
            {
                cursorData[XStartIndex].Enabled = cursorData[XStartIndex + 1].Enabled = value;
            }
        }

        /**
        * Y1軸カーソルの表示・非表示
        */
        public bool YCursorEnabled
        {
            get { return cursorData[YStartIndex].Enabled; }
            set
            {
                cursorData[YStartIndex].Enabled = cursorData[YStartIndex + 1].Enabled = value;
            }
        }

        /**
        * Y2軸カーソルの表示・非表示
        */
        public bool Y2CursorEnabled
        {
            get { return cursorData[Y2StartIndex].Enabled; }
            set
            {
                cursorData[Y2StartIndex].Enabled = cursorData[Y2StartIndex + 1].Enabled = value;
            }
        }

        /**
        * 前景描画
        */
        protected override void OnPaint(PaintEventArgs pe)
        {
            // The graph is drawn first so that cursor lines and handles are painted over it.
            base.OnPaint(pe);

            //X軸カーソルの描画
            if (XCursorEnabled)
            {
                // Cursor 1 is drawn before cursor 0, so cursor 0's handle ends up on top when the
                // two overlap.
                for (int i = pairCursorCount - 1; i >= 0; i--)
                {
                    //描画範囲内にあるかどうかの確認
                    bool isVisible = (cursorData[XStartIndex + i].Position >= GraphPane.XAxis.Scale.Min) && (cursorData[XStartIndex + i].Position <= GraphPane.XAxis.Scale.Max);

                    //カーソル本体の描画
                    if (cursorData[XStartIndex + i].Activated && isVisible)
                    {
                        // The line spans the whole plot height at the cursor's X value, from the
                        // top of the Y1 scale to its bottom.
                        PointF bottomValue = GraphPane.GeneralTransform(cursorData[XStartIndex + i].Position, GraphPane.YAxis.Scale.Max, CoordType.AxisXYScale);
                        PointF topValue = GraphPane.GeneralTransform(cursorData[XStartIndex + i].Position, GraphPane.YAxis.Scale.Min, CoordType.AxisXYScale);
                        pe.Graphics.DrawLine(penDash, bottomValue, topValue);
                    }

                    //活性化されていなければ、初期位置を再設定
                    //     次回表示の時にY軸の上に表示されてくる不具合への対応
                    if (!cursorData[XStartIndex + i].Activated)
                    {
                        // An inactive cursor is parked at the current X minimum on every paint, so
                        // its handle follows scale changes and stays at the left end of the X
                        // axis, ready to be grabbed.
                        cursorData[XStartIndex + i].Position = GraphPane.XAxis.Scale.Min;
                    }

                    //カーソルのサムネイルの描画
                    if (!cursorData[XStartIndex + i].Activated || isVisible)
                    {
                        // A handle is shown when the cursor is parked or in range; an active
                        // cursor outside the current scale shows neither a line nor a handle.
                        Rectangle rect = CalcCursorScreenArea(XStartIndex + i);
                        pe.Graphics.FillRectangle(new SolidBrush(crXAxis), rect);
                        pe.Graphics.DrawRectangle(new Pen(Color.Black), rect);
                    }
                }
            }

            //Y軸カーソルの描画
            if (YCursorEnabled)
            {
                for (int i = pairCursorCount - 1; i >= 0; i--)
                {
                    //描画範囲内にあるかどうかの確認
                    bool isVisible = (cursorData[YStartIndex + i].Position >= GraphPane.YAxis.Scale.Min) && (cursorData[YStartIndex + i].Position <= GraphPane.YAxis.Scale.Max);

                    //カーソル本体の描画
                    if (cursorData[YStartIndex + i].Activated && isVisible)
                    {
                        // A horizontal line is drawn across the full X range at the cursor's Y
                        // value.
                        PointF bottomValue = GraphPane.GeneralTransform(GraphPane.XAxis.Scale.Max, cursorData[YStartIndex + i].Position, CoordType.AxisXYScale);
                        PointF topValue = GraphPane.GeneralTransform(GraphPane.XAxis.Scale.Min, cursorData[YStartIndex + i].Position, CoordType.AxisXYScale);
                        pe.Graphics.DrawLine(penDash, bottomValue, topValue);
                    }

                    //活性化されていなければ、初期位置を再設定
                    if (!cursorData[YStartIndex + i].Activated)
                    {
                        // Inactive Y cursors are parked at the top of the Y1 scale.
                        cursorData[YStartIndex + i].Position = GraphPane.YAxis.Scale.Max;
                    }

                    //カーソルのサムネイルの描画
                    if (!cursorData[YStartIndex + i].Activated || isVisible)
                    {
                        // Handles are filled with the axis colour and then given a black border.
                        Rectangle rect = CalcCursorScreenArea(YStartIndex + i);
                        pe.Graphics.FillRectangle(new SolidBrush(crYAxis), rect);
                        pe.Graphics.DrawRectangle(new Pen(Color.Black), rect);
                    }
                }
            }

            //PLY用カーソルの描画
            if (Y2CursorEnabled)
            {
                //Y1軸との比率を算出 
                //  Y2を基準に座標を合わせると、カーソルが画面外にあるか判定がYと同じになるので、以下に座標を合せる
                double ratioToY = GraphPane.YAxis.Scale.Max / GraphPane.Y2Axis.Scale.Max;

                // Y2 cursor positions are stored in Y1 units, scaled by ratioToY = Y1 max / Y2
                // max. For example, with Y1 max 100 and Y2 max 2 the ratio is 50, so the Y2 value
                // 1 is stored as 50. The visibility test therefore compares against the Y2 limits
                // multiplied by the same ratio.
                for (int i = pairCursorCount - 1; i >= 0; i--)
                {
                    //描画範囲内にあるかどうかの確認
                    bool isVisible = (cursorData[Y2StartIndex + i].Position >= GraphPane.Y2Axis.Scale.Min * ratioToY) && (cursorData[Y2StartIndex + i].Position <= GraphPane.Y2Axis.Scale.Max * ratioToY);

                    //カーソル本体の描画
                    if (cursorData[Y2StartIndex + i].Activated && isVisible)
                    {
                        // GeneralTransform with AxisXYScale maps the value through the Y1 axis,
                        // which is why the position must already be in Y1 units.
                        PointF bottomValue = GraphPane.GeneralTransform(GraphPane.XAxis.Scale.Max, cursorData[Y2StartIndex + i].Position, CoordType.AxisXYScale);
                        PointF topValue = GraphPane.GeneralTransform(GraphPane.XAxis.Scale.Min, cursorData[Y2StartIndex + i].Position, CoordType.AxisXYScale);
                        pe.Graphics.DrawLine(penDash, bottomValue, topValue);
                    }

                    //活性化されていなければ、初期位置を再設定
                    if (!cursorData[Y2StartIndex + i].Activated)
                    {
                        // Inactive Y2 cursors are parked at the top of the Y2 scale, converted to
                        // Y1 units.
                        cursorData[Y2StartIndex + i].Position = GraphPane.Y2Axis.Scale.Max * ratioToY;
                    }

                    //カーソルのサムネイルの描画
                    if (!cursorData[Y2StartIndex + i].Activated || isVisible)
                    {
                        // Y2 handles sit on the right edge of the plot, Y handles on the left.
                        Rectangle rect = CalcCursorScreenArea(Y2StartIndex + i);
                        pe.Graphics.FillRectangle(new SolidBrush(crY2Axis), rect);
                        pe.Graphics.DrawRectangle(new Pen(Color.Black), rect);
                    }
                }
            }

            //サムネイル選択時の処理
            if (ActiveCursor != -1)
            {
                //どの色か算出
                Color crCursor;
                // The colour is picked by index range: 0–1 are X, 2–3 are Y and 4–5 are Y2.
                if (ActiveCursor < YStartIndex) crCursor = crXAxis;
                else if (ActiveCursor < Y2StartIndex) crCursor = crYAxis;
                else crCursor = crY2Axis;

                //枠を一回り大きくして描画
                Rectangle rect = CalcCursorScreenArea(ActiveCursor);
                // Growing the rectangle by 2 pixels on each side turns the 7×7 handle into an
                // 11×11 square drawn over it, which marks the selection.
                rect.Inflate(2, 2);
                pe.Graphics.FillRectangle(new SolidBrush(crCursor), rect);
                pe.Graphics.DrawRectangle(new Pen(Color.Black), rect);
            }
        }

        /**
        * リサイズ
        */
        protected override void OnResize(EventArgs e)
        {
            // Nothing is added here; the call is only passed on to the base class.
            base.OnResize(e);
        }

        /**
        * カーソル移動通知
        * @param index カーソルの位置[0〜イベント数]
        */
        protected virtual void OnCursorChanged(int index)
        {

        }

        /**
        * X軸カーソルの削除
        * @param index カーソルの位置[0,1]
        */
        protected void RemoveXCursor(int index)
        {
            // A deactivated cursor loses its line and is parked again at the next paint.
            index = (index % pairCursorCount);
            cursorData[index].Activated = false;
            OnCursorChanged(index);
            Invalidate();
        }

        /**
        * Y1軸カーソルの削除
        * @param index カーソルの位置[0,1]
        */
        protected void RemoveYCursor(int index)
        {
            index = (index % pairCursorCount);
            // pairCursorCount equals YStartIndex (both are 2), so this addresses the Y pair.
            cursorData[index + pairCursorCount].Activated = false;
            OnCursorChanged(index + pairCursorCount);
            Invalidate();
        }

        /**
        * Y2軸カーソルの削除
        * @param index カーソルの位置[0,1]
        */
        protected void RemoveY2Cursor(int index)
        {
            index = (index % pairCursorCount);
            // pairCursorCount * 2 equals Y2StartIndex (4), so this addresses the Y2 pair.
            cursorData[index + pairCursorCount * 2].Activated = false;
            OnCursorChanged(index + pairCursorCount * 2);
            Invalidate();
        }

        /**
        * カーソル矩形の領域計算
        * @param index カーソルの位置[0〜イベント数]
        */
        private Rectangle CalcCursorScreenArea(int index)
        {
            // Every handle is a 7×7 pixel square centred on its anchor point, offset by -3 so that
            // it covers 3 pixels either side.
            if (index < pairCursorCount)
            {
                //X軸カーソル
                PointF startPos = GraphPane.GeneralTransform(cursorData[index].Position, GraphPane.YAxis.Scale.Min, CoordType.AxisXYScale);
                // X handles are anchored on the bottom of the plot (the Y1 minimum) at the
                // cursor's X value.
                return new Rectangle((int)startPos.X - 3, (int)startPos.Y - 3, 7, 7);
            }
            else if (index < Y2StartIndex)
            {
                //Y軸カーソル
                PointF startPos = GraphPane.GeneralTransform(GraphPane.XAxis.Scale.Min, cursorData[index].Position, CoordType.AxisXYScale);
                // The Y handle's left edge is fixed at pixel 2 of the control, not at the axis
                // line, and only its height follows the cursor value.
                return new Rectangle(2, (int)startPos.Y - 3, 7, 7);
            }
            else
            {
                //PLY用カーソル
                PointF startPos = GraphPane.GeneralTransform(GraphPane.XAxis.Scale.Max, cursorData[index].Position, CoordType.AxisXYScale);
                // Y2 handles are anchored at the X maximum, meaning the right edge of the plot.
                return new Rectangle((int)startPos.X - 3, (int)startPos.Y - 3, 7, 7);
            }
        }

        /**
        * マウスボタンが下がった時の処理
        */
        private bool onMouseDown(ZedGraph.ZedGraphControl sender, MouseEventArgs e)
        {
            // If an earlier handler already processed the press, this handler reports it handled
            // and does nothing.
            if (IsMouseDownEventProcessed == true) return true; // 保証されていないが、前の処理で対応できる可能性があるので何もせずに次の処理に回す

            //カーソルが活性化されていた場合はドラッグを開始
            if (ActiveCursor != -1)
            {
                // A drag can start only when a hover in onMouseMove has already selected a handle;
                // a press elsewhere returns false and is left to the base control.
                IsDraging = true;
                IsMouseDownEventProcessed = true;
                return true;
            }

            //なにもしなかった
            return false;
        }

        /**
        * マウスボタンが離れた時の処理
        */
        private bool onMouseUp(ZedGraph.ZedGraphControl sender, MouseEventArgs e)
        {
            if (IsMouseUpEventProcessed == true) return true; // 保証されていないが、前の処理で対応できる可能性があるので何もせずに次の処理に回す

            // Any release ends a drag, even when no cursor is selected.
            IsDraging = false;
            if (ActiveCursor != -1)
            {
                //領域外にあった場合、カーソルを非表示にする
                if (ActiveCursor < YStartIndex)
                {
                    //X軸
                    if (cursorData[ActiveCursor].Position <= GraphPane.XAxis.Scale.Min)
                    {
                        // Dragging an X cursor back to the left limit removes it. Because the drag
                        // clamps to the minimum, for example on scale 0..10 a drag to -3 ends at 0
                        // and the cursor is deactivated.
                        cursorData[ActiveCursor].Activated = false;
                    }
                }
                else if (ActiveCursor < Y2StartIndex)
                {
                    //Y軸
                    if (cursorData[ActiveCursor].Position >= GraphPane.YAxis.Scale.Max)
                    {
                        // For Y cursors the removal spot is the top of the scale, where inactive Y
                        // cursors are parked.
                        cursorData[ActiveCursor].Activated = false;
                    }
                }
                else
                {
                    //Y軸2
                    double ratioToY = GraphPane.YAxis.Scale.Max / GraphPane.Y2Axis.Scale.Max;
                    // The same top-of-scale removal applies to Y2, compared in Y1 units.
                    if (cursorData[ActiveCursor].Position >= GraphPane.Y2Axis.Scale.Max * ratioToY)
                    {
                        cursorData[ActiveCursor].Activated = false;
                    }
                }
                // Subclasses are notified of the final state, and the selection is then cleared,
                // so the next hover must find a handle again.
                OnCursorChanged(ActiveCursor);
                ActiveCursor = -1;
                Invalidate();
                IsMouseUpEventProcessed = true;
                return true;
            }

            //なにもしなかった
            return false;
        }

        /**
        * マウスカーソルが移動した時の処理
        */
        private bool onMouseMove(ZedGraph.ZedGraphControl sender, MouseEventArgs e)
        {
            if (IsMouseMoveEventProcessed == true) return true; // 保証されていないが、前の処理で対応できる可能性があるので何もせずに次の処理に回す

            //計測点の値を取得
            double x, y;
            // The mouse pixel is converted into X and Y1 axis values; these are used only in the
            // drag step below.
            GraphPane.ReverseTransform(new PointF((float)e.X, (float)e.Y), out x, out y);

            if (ActiveCursor == -1)
            {
                //カーソルが非活性化されているので、有効なカーソルがマウスの指しているか確認
                for (int i = 0; i < cursorMaxCount; i++)
                {
                    // The hit test covers all six handles, including parked ones, but skips
                    // disabled axes; the first match in index order wins.
                    Rectangle rect = CalcCursorScreenArea(i);
                    if (cursorData[i].Enabled && rect.Contains(e.X, e.Y))
                    {
                        ActiveCursor = i;       //カーソルを活性化
                        Invalidate();
                        break;
                    }
                }
            }
            else if (!IsDraging)
            {
                //カーソルが活性化されているので、再描画領域を逃れたか確認
                Rectangle rect = CalcCursorScreenArea(ActiveCursor);
                // The hover area uses the same 11×11 size as the highlight, so the pointer may
                // stray 2 pixels past the handle without losing the selection.
                rect.Inflate(2, 2);
                if (!rect.Contains(e.X, e.Y))
                {
                    ActiveCursor = -1;
                    Invalidate();
                }
            }

            //ドラッグ中
            if (IsDraging && ActiveCursor != -1)
            {
                // The new position is clamped to the visible scale; a pointer outside the plot
                // pins the cursor to the nearest limit.
                if (ActiveCursor < YStartIndex)
                {
                    //X軸カーソルを移動
                    cursorData[ActiveCursor].Position = Math.Min(GraphPane.XAxis.Scale.Max, Math.Max(GraphPane.XAxis.Scale.Min, x));
                }
                else if (ActiveCursor < Y2StartIndex)
                {
                    //Y軸カーソルを移動
                    cursorData[ActiveCursor].Position = Math.Min(GraphPane.YAxis.Scale.Max, Math.Max(GraphPane.YAxis.Scale.Min, y));
                }
                else
                {
                    //Y2軸カーソルを移動
                    double ratioToY = GraphPane.YAxis.Scale.Max / GraphPane.Y2Axis.Scale.Max;
                    // The Y2 upper bound is the Y2 maximum in Y1 units, while the lower bound is a
                    // fixed 0 rather than a scale minimum.
                    cursorData[ActiveCursor].Position = Math.Min(GraphPane.Y2Axis.Scale.Max * ratioToY, Math.Max(0, y)); //明らかに最小値はYと異なるので用囲いする
                }

                // The value is rounded through decimal to two places, so 3.14159 becomes 3.14.
                // Math.Round's default midpoint-to-even rule makes 2.125 become 2.12.
                cursorData[ActiveCursor].Position = (double)Math.Round((decimal)cursorData[ActiveCursor].Position, 2);   //小数点第２位までで丸める
                // Grabbing a parked handle turns it into a live cursor as soon as it moves.
                cursorData[ActiveCursor].Activated = true;                                              //クリックされた時点では無効かもしれないので、強制的に有効にする
                // Subclasses are notified on every drag step, not only when the drag ends.
                OnCursorChanged(ActiveCursor);
                Invalidate();
            }

            //なにもしなかった
            return false;
        }

        /**
        * コード自動生成部分
        */
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CursorGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "CursorGraph";
            this.Size = new System.Drawing.Size(334, 303);
            this.ResumeLayout(false);
        }
    }
}
