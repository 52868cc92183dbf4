/*
 * Draws position tiles over a map by cloning one template tile. Initialize builds two lookups:
 * tiles by role id for every role, and swap tiles by position key for attackers and for attacker
 * base positions that have no attacker, so an attacker's tile sits in both. Later calls recolor
 * tiles by role id or show, hide and swing the swap tiles. Clean removes everything, so Initialize
 * must run again before reuse.
 */
using DG.Tweening;
using System.Collections.Generic;
using SRF;
using UnityEngine;
using UnityEngine.UI;

public class PositionMap : CustomComponent
{
	private PositionTile _positionTile;

	private Dictionary<string, PositionTile> _tileDic;

	private Dictionary<string, PositionTile> _swapTileDic;

	protected override void InitComponent()
	{
		base.InitComponent();
		// This is the template tile taken from the first bound object. CreateTile clones it and
		// Unload destroys it.
		_positionTile = uiComponents.objs[0].AddComponent<PositionTile>();
		_positionTile.Initialize();
	}

	public void Initialize(List<Vector5> attackerBase, Dictionary<string, RoleVO> roleVos)
	{
		_tileDic = new Dictionary<string, PositionTile>();
		_swapTileDic = new Dictionary<string, PositionTile>();
		foreach (KeyValuePair<string, RoleVO> item in roleVos)
		{
			RoleVO value = item.Value;
			PositionTile positionTile = CreateTile(value.point);
			// Keyed by the role's own id, not the dictionary key, so duplicate ids or point keys
			// keep the last tile created.
			_tileDic[value.id] = positionTile;
			if (value.IsAttacker)
			{
				_swapTileDic[value.point.key] = positionTile;
			}
		}
		attackerBase.ForEach(delegate(Vector5 position)
		{
			// Skips bases already covered by an attacker's tile, so each position key gets exactly
			// one swap tile.
			if (!_swapTileDic.ContainsKey(position.key))
			{
				_swapTileDic[position.key] = CreateTile(position);
			}
		});
	}

	private PositionTile CreateTile(Vector5 point, int state = GameConstant.ROLE_STATE_NULL)
	{
		PositionTile positionTile = Object.Instantiate(_positionTile, base.transform, false);
		positionTile.Initialize();
		positionTile.UpdateBackground(state);
		positionTile.SetPosition(point);
		return positionTile;
	}

	public void MoveTile(string roleId, Vector5 point)
	{
		_tileDic[roleId].SetPosition(point);
	}

	public void ShowSwapTiles()
	{
		foreach (KeyValuePair<string, PositionTile> item in _swapTileDic)
		{
			item.Value.Show("Support", isTouch: true);
			item.Value.UnSwing();
		}
	}

	public void BeginSwap()
	{
		foreach (KeyValuePair<string, PositionTile> item in _swapTileDic)
		{
			item.Value.Show("Support", isTouch: false);
		}
	}

	public void ShowSelectedSwap(string key)
	{
		PositionTile positionTile = _swapTileDic[key];
		positionTile.Show("Player", isTouch: false);
		positionTile.Swing();
	}

	public void HideSwapTiles()
	{
		foreach (KeyValuePair<string, PositionTile> item in _swapTileDic)
		{
			PositionTile value = item.Value;
			value.Hide();
			value.UnSwing();
		}
	}

	public void ShowOperationalTipTile(string roleId, int cd)
	{
		PositionTile positionTile = _tileDic[roleId];
		// A cooldown of zero shows the special state, and any other value shows the enable state.
		int state = (cd == 0) ? GameConstant.ROLE_STATE_SPECIAL : GameConstant.ROLE_STATE_ENABLE;
		positionTile.UpdateBackground(state);
	}

	public void ShowSelectedTipTile(string roleId)
	{
		foreach (KeyValuePair<string, PositionTile> item in _tileDic)
		{
			// Highlights only the matching role and resets every other tile to the null state.
			item.Value.UpdateBackground((!(item.Key == roleId)) ? GameConstant.ROLE_STATE_NULL : GameConstant.ROLE_STATE_SELECTED);
		}
	}

	public void ShowAttackTipTile(string id, Vector5 tp)
	{
		PositionTile positionTile = _tileDic[id];
		positionTile.UpdateBackground(GameConstant.ROLE_STATE_ATTACK);
	}

	public void ShowSupportTipTile(string roleId, Vector5 point)
	{
		PositionTile positionTile = _tileDic[roleId];
		positionTile.UpdateBackground(GameConstant.ROLE_STATE_HELP);
	}

	public void HideTile(string roleId)
	{
		_tileDic[roleId].UpdateBackground(GameConstant.ROLE_STATE_NULL);
	}

	public void HideTiles()
	{
		foreach (KeyValuePair<string, PositionTile> item in _tileDic)
		{
			PositionTile value = item.Value;
			value.UpdateBackground(GameConstant.ROLE_STATE_NULL);
		}
	}

	public void Clean()
	{
		// Kills every running DOTween tween, not only this map's, before the tiles are destroyed.
		DOTween.KillAll();
		_tileDic.Clear();
		_swapTileDic.Clear();
		base.transform.DestroyChildren();
	}

	public override void Unload()
	{
		base.Unload();
		_positionTile.Unload();
		Object.Destroy(_positionTile);
		_positionTile = null;
	}
}
