/*
 * A ZedGraph control that clears its three "processed" flags at the start of every mouse down, up
 * and move. It subscribes its own handlers in its constructor, before any outside object can, so
 * they run first. Later handlers, such as ZedGraphDraggableAxis, set a flag to claim the event,
 * and each later handler checks that flag first.
 */
using System.Windows.Forms;

namespace MivoZa
{
	public class ZedGraphEventProc : ZedGraph.ZedGraphControl
	{
        public ZedGraphEventProc()
        {
            MouseDownEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(onMouseDown);
            MouseUpEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(onMouseUp);
            MouseMoveEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(onMouseMove);
        }

        public bool IsMouseDownEventProcessed { get; set; }
        public bool IsMouseUpEventProcessed { get; set; }
        public bool IsMouseMoveEventProcessed { get; set; }

        #region Mouse Event
        /// <summary>
        /// Returns false so ZedGraph passes the event on to the handlers that follow.
        /// </summary>
        private bool onMouseDown(ZedGraph.ZedGraphControl sender, MouseEventArgs e)
        {
            IsMouseDownEventProcessed = false;
            return false;
        }

        private bool onMouseUp(ZedGraph.ZedGraphControl sender, MouseEventArgs e)
        {
            IsMouseUpEventProcessed = false;
            return false;
        }

        private bool onMouseMove(ZedGraph.ZedGraphControl sender, MouseEventArgs e)
        {
            IsMouseMoveEventProcessed = false;
            return false;
        }
        #endregion
	}
}
