/*
 * Drives an IMovable unit toward requested points on the navigation grid, moving unwalkable
 * targets onto nearby walkable cells. SetMovePos is the entry point: if the unit itself stands on
 * an unwalkable cell, it sends one waypoint toward the nearest walkable cell and reports true
 * through setSteadInCantPos; otherwise it stores the target, and MoveNext adjusts it and calls
 * MoveTo. Navigation messages for this object are subscribed while enabled, and a no-route stop
 * retries MoveNext without forcing. Every movement method dereferences _mover, so Awake must find
 * it.
 */
using System;
using Apex;
using UnityEngine;

using Apex.Common;
using Apex.Messages;
using Apex.Services;
using Apex.WorldGeometry;

namespace Apex.Steering.Behaviours
{
	[AddComponentMenu("Apex/Navigation/Behaviours/Custem")]
	public class CustemBehaviour : ExtendedMonoBehaviour, IHandleMessage<UnitNavigationEventMessage>
	{
		public delegate void SetSteadInCantPos(bool enable);
		/// <summary>
		/// Invoked with true when the unit starts on an unwalkable cell, and with false when a
		/// normal move is issued.
		/// </summary>
		public SetSteadInCantPos setSteadInCantPos;
		/// <summary>
		/// Targets closer than this on the horizontal plane are pushed out to exactly this distance
		/// along the same direction.
		/// </summary>
		public float minimumDistance = .5f;

		#region MessageHandling

		void IHandleMessage<UnitNavigationEventMessage>.Handle(UnitNavigationEventMessage message)
		{
			// Skips messages about other entities, and messages another handler already claimed.
			if (message.entity != this.gameObject || message.isHandled)
			{
				return;
			}

			if (message.eventCode == UnitNavigationEventMessage.Event.WaypointReached)
			{
				message.isHandled = true;
			}
			else if (message.eventCode == UnitNavigationEventMessage.Event.DestinationReached)
			{
				message.isHandled = true;
			}
			else if (message.eventCode == UnitNavigationEventMessage.Event.StoppedNoRouteExists)
			{
				message.isHandled = true;
				// The retry only moves if the target or a cell near it is walkable.
				MoveNext(false);
			}
		}

		#endregion
		
		#region Fields

		private IMovable _mover;
		private Vector3 _startPos;
		
		private Vector3 _MovePos;
		
		#endregion
		
		#region MonoBehaviour callbacks

		private void Awake()
		{
			this.WarnIfMultipleInstances();
			_mover = this.As<IMovable>();
			
			// Without a mover the component disables itself.
			if (_mover == null)
			{
				Debug.LogError("CustemBehaviour requires a component that implements IMovable.");
				this.enabled = false;
			}
			_MovePos = Vector3.zero;
		}

		protected override void OnStartAndEnable()
		{
			if (GameServices.messageBus != null)
			{
				GameServices.messageBus.Subscribe<UnitNavigationEventMessage>(this);

				_startPos = transform.position;
			}
		}

		private void OnDisable()
		{
			if (GameServices.messageBus != null)
			{
				GameServices.messageBus.Unsubscribe<UnitNavigationEventMessage>(this);
			}
		}

		public void SetMovePos(Vector3 pos ,bool mustMove = false)
		{
			// Tests the unit's current position, not pos; when the unit is stuck, the requested
			// pos is discarded.
			if (!CanMove(transform.position))
			{
				pos = FindCanMovePos(transform.position,true);
				Vector3[] arrsetway = new Vector3[1];
				arrsetway[0] = pos;
				// DontRequireReceiver avoids an error when no component handles SetWayPoints.
				gameObject.SendMessage("SetWayPoints", arrsetway , SendMessageOptions.DontRequireReceiver);
				SetSteadInCantPos setSteadInCantPos = this.setSteadInCantPos;
				if (setSteadInCantPos != null)
				{
					setSteadInCantPos(true);
				}
			}
			else
			{
				_MovePos = pos;
				MoveNext(mustMove);
				SetSteadInCantPos setSteadInCantPos = this.setSteadInCantPos;
				if (setSteadInCantPos != null)
				{
					setSteadInCantPos(false);
				}
			}
		}

		public Vector3 GetMovePos()
		{
			return _MovePos;
		}

		public bool CanMove(Vector3 point)
		{
			AttributeMask mask = _mover.attributes;

			IGrid grid = GridManager.instance.GetGrid(point);

			if (grid != null)
			{
				Cell nearestCell = grid.GetCell(point, true);
				if (nearestCell != null) return nearestCell.isWalkable(mask);
			}
			// No grid or no cell at the point counts as not walkable.
			return false;
		}

		//获取可移动的地点位置（任意方向）
		public Vector3 FindCanMovePos(Vector3 pos,bool steadAtCantPos = false)
		{
			AttributeMask mask = _mover.attributes;

			IGrid grid = GridManager.instance.GetGrid(pos);

			if (grid != null)
			{
				Cell currentCell = grid.GetCell(pos, true);
				if (currentCell == null || !currentCell.isWalkable(mask))
				{
					// The stuck-unit case widens the search limit from 8 to 64.
					if (steadAtCantPos)
					{
						currentCell = GeometryExtensions.GetNearestWalkableCell(grid, pos, Vector3.zero, false, 64, mask);
					}
					else
					{
						currentCell = GeometryExtensions.GetNearestWalkableCell(grid, pos, Vector3.zero, false, 8, mask);
					}
				}
				if (currentCell == null)
				{
					// Vector3.zero doubles as the not-found result.
					return Vector3.zero;
				}
				return currentCell.position;
			}
			return Vector3.zero;
		}

		/// <summary>
		/// 开始移动
		/// </summary>
		/// <param name="mustMove">是否必须移动（目标点及附近都不可行走时仍然移动）</param>
		private void MoveNext(bool mustMove)
		{
			AttributeMask mask = _mover.attributes;
			bool canMove = false;

			Vector3 selfpos = transform.position;
			// Horizontal offset to the target, with Y adjusted to 0.
			Vector3 direction = UnityExtensions.AdjustAxis(_MovePos - selfpos, 0f, Axis.Y);
			float minDistance = direction.magnitude;	
			// The zero check prevents division by zero, so a target exactly at the unit stays
			// unchanged.
			if (minDistance > 0f && minDistance < minimumDistance)
			{
				// Example: unit at origin, target (0.3,0,0), minimumDistance 0.5 gives (0.5,0,0);
				// Y comes from the unit.
				_MovePos = transform.position + direction / minDistance * minimumDistance;
			}

			IGrid grid = GridManager.instance.GetGrid(_MovePos);

			if (grid != null)
			{
				Cell currentCell = grid.GetCell(_MovePos, true);
				canMove = currentCell.isWalkable(mask);
				if (!canMove)
				{
					// Falls back to the nearest walkable cell within limit 8 and retargets to that
					// cell's position.
					currentCell = GeometryExtensions.GetNearestWalkableCell(grid, _MovePos, Vector3.zero, false, 8, mask);
					if (currentCell != null)
					{
						canMove = currentCell.isWalkable(mask);
						_MovePos = currentCell.position;
					}
					else
					{
						canMove = false;
					}
				}
			}
			else
			{
				canMove = false;
			}

			// mustMove issues MoveTo even when no walkable target was found.
			if (canMove || mustMove)
			{
				_mover.MoveTo(_MovePos, false);
			}
		}

		public void Stop()
		{
			_mover.Stop();
		}


		#endregion
	}
}
