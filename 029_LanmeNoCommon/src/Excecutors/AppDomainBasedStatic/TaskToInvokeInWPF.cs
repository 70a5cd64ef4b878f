/*
 * One-slot hand-off of work to a Revit external event. RaiseEvent stores a RequestObject in the
 * handler's Request and raises the event; Execute later takes it out and runs either its Actions
 * list or, when that list is empty, its single RequestAction. The static m_Handler and m_ExEvent
 * must be assigned before RaiseEvent is called.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace LanmeNo.Common.Excecutors.AppDomainBasedStatic
{
    public class Request
    {
        private RequestObject m_request = null;
        /// <summary>
        /// Returns the stored request and empties the slot in one atomic step, so a second Execute
        /// for the same raise sees null and does nothing.
        /// </summary>
        public RequestObject Take()
        {
            //最后将m_request置为null，每次使用完后都清空，防止事件重复进入
            return Interlocked.Exchange(ref m_request, null);
        }
        /// <summary>
        /// Overwrites any request not yet taken, so if RaiseEvent is called twice before Execute,
        /// only the second request runs.
        /// </summary>
        public void Make(RequestObject request)
        {
            //为m_request赋值，原子操作，线程间数据同步使用
            Interlocked.Exchange(ref m_request, request);
        }
    }

    public class RequestObject
    {
        /// <summary>
        /// 任务集
        /// </summary>
        public System.Collections.Generic.List<System.Action> Actions { get; set; }

        public System.Action RequestAction { get; set; }

        public ProgressBar progressBar { get; set; }
        public Label progressLabel { get; set; }

        public RequestObject()
        {
            Actions = new System.Collections.Generic.List<Action>();
        }
    }

    public class RequestHandler : IExternalEventHandler
    {
        private Request m_request = new Request();

        public static RequestHandler m_Handler;
        public static ExternalEvent m_ExEvent;

        public Request Request
        {
            get { return m_request; }
            
        }

        public static void RaiseEvent(RequestObject ro)
        {
            // The request is stored before the event is raised, so Execute finds it.
            m_Handler.Request.Make(ro);
            m_ExEvent.Raise();
        }

        public string GetName()
        {
            return "APIExternalEventHandler";
        }

        /// <summary>
        /// A method to handle a request from user click action of API external event.
        /// </summary>
        /// <param name="uiapp">UIApplication</param>
        public void Execute(UIApplication uiapp)
        {
            try
            {
                RequestObject request = Request.Take();

                if (request != null)
                {
                    // A non-empty Actions list runs in order, and RequestAction is skipped. An
                    // action that throws stops the rest, and its exception is discarded, as is the
                    // exception thrown when the list is empty and RequestAction is null.
                    if (request.Actions.Count > 0)
                    {
                        foreach (var action in request.Actions)
                        {
                            action();
                        }
                        return;
                    }
                    request.RequestAction();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
