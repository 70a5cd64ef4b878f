using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.ElementUtils.StorageClasses
{
    /// <summary>
    /// Хаб связей шпилек и пластин.
    /// </summary>
    public class ZaltezaHub
    {
        /// <summary>
        /// Начальная точка хаба.
        /// </summary>
        private Autodesk.Revit.DB.ReferencePoint _referencePoint;

        /// <summary>
        /// The hub
        /// </summary>
        private Hub _hub;

        /// <summary>
        /// The point
        /// </summary>
        private XYZ _point;

        /// <summary>
        /// Все элементы, входящие в данный хаб.
        /// </summary>
        private List<Element> _elementsInHub = new List<Element>();

        /// <summary>
        /// Hub number
        /// </summary>
        private int _nodeNumber = -1;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ZaltezaHub"/>.
        /// </summary>
        public ZaltezaHub()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ZaltezaHub"/>.
        /// </summary>
        /// <param name="hub">The hub.</param>
        /// <param name="elementsInHub">The elements in hub.</param>
        public ZaltezaHub(Hub hub, List<Element> elementsInHub) : this(hub)
        {
            _elementsInHub = elementsInHub;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ZaltezaHub"/>.
        /// </summary>
        /// <param name="hub">The hub.</param>
        public ZaltezaHub(Hub hub)
        {
            _hub = hub;
            _point = hub.GetOrigin();
        }

        /// <summary>
        /// Gets or sets the node reference point.
        /// </summary>
        /// <value>The node reference point.</value>
        public ReferencePoint NodeReferencePoint
        {
            get { return _referencePoint; }
            set { _referencePoint = value; }
        }

        /// <summary>
        /// Gets or sets the hub.
        /// </summary>
        /// <value>The hub.</value>
        public Hub Hub
        {
            get { return _hub; }
            set { _hub = value; }
        }

        /// <summary>
        /// Gets or sets the point.
        /// </summary>
        /// <value>The point.</value>
        public XYZ Point
        {
            get { return _point; }
            set { _point = value; }
        }

        /// <summary>
        /// Gets or sets the elements in hub.
        /// </summary>
        /// <value>The elements in hub.</value>
        public List<Element> ElementsInHub
        {
            get { return _elementsInHub; }
            set { _elementsInHub = value; }
        }

        /// <summary>
        /// Gets or sets the node number aka index of hub.
        /// </summary>
        /// <value>The node number.</value>
        public int NodeNumber
        {
            get { return _nodeNumber; }
            set { _nodeNumber = value; }
        }

        /// <summary>
        /// Добавить элемент в хаб.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns><c>true</c> if the element was added, <c>false</c> otherwise.</returns>
        public bool AddElement(Element element)
        {
            bool result = false;
            try
            {
                if (!ContainsElement(element))
                {
                    _elementsInHub.Add(element);
                    result = true;
                }
            }
            catch
            {
                //ignore
            }

            return result;
        }

        /// <summary>
        /// Содержит ли элемент
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns><c>true</c> if [contains element] [the specified element]; otherwise, <c>false</c>.</returns>
        public bool ContainsElement(Element element)
        {
            bool result = false;
            try
            {
                Element elementFind =
                    _elementsInHub.Where(eI => eI.Id.IntOrLong() == element.Id.IntOrLong()).FirstOrDefault();
                if (elementFind != null)
                {
                    result = true;
                }
            }
            catch
            {
                //ignore
            }

            return result;
        }
    }
}
