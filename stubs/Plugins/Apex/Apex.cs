// Stand-in for Apex Path (pre-1.3 API): the script base class, Unity extension helpers, the message bus, the movable-unit
// interface and the steering component that implements it. The project's own Apex.SingleInstanceComponent<T> lives in src.
using System;
using System.Collections.Generic;
using Apex.Common;
using Apex.Messages;
using Apex.Services;
using Apex.WorldGeometry;
using UnityEngine;

namespace Apex
{
    // OnStartAndEnable runs at Start and at every later OnEnable.
    public abstract class ExtendedMonoBehaviour : MonoBehaviour
    {
        bool _hasStarted;

        protected virtual void Start() { _hasStarted = true; OnStartAndEnable(); }
        protected virtual void OnEnable() { if (_hasStarted) OnStartAndEnable(); }
        protected virtual void OnStartAndEnable() { }
    }

    public static class UnityExtensions
    {
        // The vector with the given axis set to value.
        public static Vector3 AdjustAxis(Vector3 v, float value, Axis axis)
        {
            if (axis == Axis.X) v.x = value; else if (axis == Axis.Y) v.y = value; else v.z = value;
            return v;
        }

        // The first component on c's object that is a T (T may be an interface), or null.
        public static T As<T>(this Component c) where T : class
        {
            foreach (Component other in c.GetComponents<Component>()) if (other is T t) return t;
            return null;
        }

        public static void WarnIfMultipleInstances(this MonoBehaviour mb)
        {
            if (mb.GetComponents(mb.GetType()).Length > 1)
                Debug.LogWarning("GameObject '" + mb.gameObject.name + "' has more than one " + mb.GetType().Name + " component.");
        }
    }
}

namespace Apex.Common
{
    // Bit set of unit attributes a cell may require to be walkable.
    public struct AttributeMask
    {
        public int value;
    }
}

namespace Apex.Messages
{
    public class UnitNavigationEventMessage
    {
        public enum Event { None, WaypointReached, DestinationReached, StoppedNoRouteExists }

        public GameObject entity;
        public Event eventCode;
        public bool isHandled;
    }
}

namespace Apex.Services
{
    public interface IHandleMessage<T>
    {
        void Handle(T message);
    }

    public interface IMessageBus
    {
        void Subscribe<T>(IHandleMessage<T> subscriber);
        void Unsubscribe<T>(IHandleMessage<T> subscriber);
        void Post<T>(T message);
    }

    public static class GameServices
    {
        public static IMessageBus messageBus = new MessageBus();

        // Hands each posted message to the subscribers of its type, in subscription order.
        class MessageBus : IMessageBus
        {
            readonly Dictionary<Type, List<object>> _subscribers = new Dictionary<Type, List<object>>();

            public void Subscribe<T>(IHandleMessage<T> subscriber)
            {
                if (!_subscribers.TryGetValue(typeof(T), out List<object> list)) _subscribers[typeof(T)] = list = new List<object>();
                if (!list.Contains(subscriber)) list.Add(subscriber);
            }

            public void Unsubscribe<T>(IHandleMessage<T> subscriber)
            {
                if (_subscribers.TryGetValue(typeof(T), out List<object> list)) list.Remove(subscriber);
            }

            public void Post<T>(T message)
            {
                if (_subscribers.TryGetValue(typeof(T), out List<object> list))
                    foreach (object s in list.ToArray()) ((IHandleMessage<T>)s).Handle(message);
            }
        }
    }
}

namespace Apex.Steering
{
    public interface IMovable
    {
        AttributeMask attributes { get; }
        void MoveTo(Vector3 position, bool append);
        void Stop();
    }
}

namespace Apex.Steering.Components
{
    // Drives the unit straight to its destination over the ground plane at `speed` and posts DestinationReached on arrival; a unit
    // sent to another's place (a body there) stops `arrivalDistance` short of it, at its side. In the real-time battles it hands the
    // straight path to the unit's scripts instead (SetWayPoints): they send it to the battle server and walk it when it comes back.
    public class SteerForPathComponent : MonoBehaviour, Apex.Steering.IMovable
    {
        public float speed = 5f;
        public float arrivalDistance = 2f;
        public AttributeMask attributes { get; set; }

        Vector3 _destination;
        bool _moving, _stopShort;

        public void MoveTo(Vector3 position, bool append)
        {
            if (StandInPlayer.ViewVariant == "PVP")
            {
                gameObject.SendMessage("SetWayPoints", new[] { transform.position, position }, SendMessageOptions.DontRequireReceiver);
                return;
            }
            _destination = position; _moving = true;
            _stopShort = System.Array.Exists(Physics.OverlapSphere(position, 0.1f), c => !c.isTrigger && c.gameObject.GetComponents<Rigidbody>().Length > 0 && c.gameObject != gameObject);
        }

        public void Stop() { _moving = false; }

        void Update()
        {
            if (!_moving) return;
            Vector3 to = UnityExtensions.AdjustAxis(_destination, transform.position.y, Axis.Y) - transform.position;
            float step = speed * Time.deltaTime, stop = _stopShort ? arrivalDistance : 0f;
            if (to.magnitude - stop > step) { transform.position += to.normalized * step; return; }
            if (to.magnitude > stop) transform.position += to.normalized * (to.magnitude - stop);
            _moving = false;
            GameServices.messageBus.Post(new UnitNavigationEventMessage { entity = gameObject, eventCode = UnitNavigationEventMessage.Event.DestinationReached });
        }
    }
}
