/*
 * Keeps a 100 by 100 grid of cell lists that holds both food items and snake body parts, and uses
 * it for food pickup, booster pickup, head-on and head-to-body collisions, and the short raycasts
 * the AI steers by. A world position maps to cell floor(y)*resolution + floor(x), so (12.7, 3.2)
 * lands in cell 312. Start must run before any other method, because it creates the lists and
 * fills the world with 300 random food items. Players add and remove their own body entries by ID.
 * Removal scans a cell linearly and compares entries by reference or by player ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CollisionSystem : MonoBehaviour
{
	public static CollisionSystem instance;
	public List<ColInfo>[] map;
	
	public GameObject egg1,egg2,egg3,egg4;
	
	int resolution=100;
	
	bool particlePlay=true;
	
	/// <summary>
	/// Sets the singleton and builds all resolution*resolution empty cells before spawning the 300
	/// food items, since AddEateableToMap indexes into those lists.
	/// </summary>
	void Start(){
		instance=this;
		map=new List<ColInfo>[resolution*resolution];
		for (int i = 0; i < resolution*resolution; i++) {
			map[i]=new List<ColInfo>();
		}
		for (int i = 0; i < 300; i++) {
			SpawnRandomEatable ();
		}
	}
	void SpawnRandomEatable(GameObject go=null){
		// The integer overload of Random.Range excludes its upper bound, so coordinates fall on
		// whole cells from 1 to resolution-2 and need no clamping.
		Vector3 randVector=new Vector3 (UnityEngine.Random.Range (1, resolution-1), UnityEngine.Random.Range (1, resolution-1));
		AddEateableToMap(randVector,EatableType.randomEatable,go);
	}
	/// <summary>
	/// When gob is given, that object is reused and moved instead of a new one being taken from the
	/// pool. Random food is not clamped, so its caller must supply in-range coordinates, while dead
	/// mass is clamped into the grid first.
	/// </summary>
	public void AddEateableToMap(Vector3 pos,EatableType type,GameObject gob=null){
		GameObject go=gob;
		switch (type) {
		case (EatableType.randomEatable):
			go=gob==null?poolManager.instance.SpawnEatableObject(pos):gob;
			go.transform.position=pos;
			ColInfo ci=new ColInfo(0.5f,go,type,new Vector2() { x=pos.x,y=pos.y});
			map[((int)pos.y)*resolution + ((int)pos.x)].Add (ci);
			break;
		case (EatableType.deadEatable):
			pos=new Vector2(Mathf.Clamp(pos.x,0,resolution-1),Mathf.Clamp(pos.y,0,resolution-1));
			go=gob==null?poolManager.instance.SpawnEjectedMass(pos):gob;
			go.transform.position=pos;
			ColInfo ci2=new ColInfo(0.5f,go,type,new Vector2() { x=pos.x,y=pos.y});
			map[((int)pos.y)*resolution + ((int)pos.x)].Add (ci2);
			break;
		}
		
	}
	/// <summary>
	/// Looks up the cell from the position stored in the entry, so it only finds the entry if it
	/// still sits in the cell that position maps to. The k-- after each removal re-checks the item
	/// that shifted into the freed slot.
	/// </summary>
	public void RemoveEatableFromMap(ColInfo col){
		Vector2 pos = col.Position;
		int i = Mathf.Clamp ((int)pos.x, 0, resolution-1);
		int j = Mathf.Clamp ((int)pos.y, 0, resolution-1);
		List<ColInfo> l = map [j * resolution + i];
		for (int k = 0; k < l.Count; k++) {
			if(l[k]==col){
				l.RemoveAt(k);
				k--;
			}
		}
	}
	public void AddBodyPart(int playerID, float size, Vector2 position) {
		int x = Mathf.Clamp((int)position.x, 0, resolution-1);
		int y = Mathf.Clamp((int)position.y, 0, resolution-1);

		map[y*resolution + x].Add(new ColInfo(playerID, size, position));
	}
	
	/// <summary>
	/// Removes every entry in that cell owned by the player, not just one, so two parts sharing a
	/// cell are both dropped.
	/// </summary>
	public void RemoveBodyPart(int playerID, Vector2 position) {
		int i = Mathf.Clamp((int)position.x, 0, resolution-1);
		int j = Mathf.Clamp((int)position.y, 0, resolution-1);
		List<ColInfo> l = map[j*resolution + i];
		for (int k = 0; k < l.Count; k++) {
			if (l[k].playerID == playerID) {
				l.RemoveAt(k);
				k--;
			}
		}
	}
	/// <summary>
	/// Scans all 10,000 cells, so the cost does not depend on how many parts the player has.
	/// </summary>
	public void ClearPlayer(int playerId){
		for (int i = 0; i < resolution; i++) {
			for (int j = 0; j < resolution; j++) {
				List<ColInfo> l = map[j*resolution + i];
				for (int k = 0; k < l.Count; k++) {
					if (l[k].playerID == playerId) {
						l.RemoveAt(k);
						k--;
					}
				}
			}
		}
	}
	/// <summary>
	/// Ghost-boosted players are skipped as attackers. Touching or passing the one-cell border
	/// margin kills a player. Otherwise a 4-unit ray ahead finds the first other player, and only
	/// that player's parts are tested by circle overlap.
	/// </summary>
	public void CheckPlayerCollisions(List<Player> players){
		for (int i = 0; i < players.Count; i++) {
			Player p=players[i];
			if(p.isUsingGhostBooster)
				continue;

			Vector2 headPos=p.head.Position;
			
			if(headPos.x<=0 || headPos.y<=0 || headPos.x>=resolution-1 || headPos.y>=resolution-1){
				p.Loose(0);
				continue;
			}
			ColResult result = RayCastForPlayers ( p.head.Position, p.direction, 4, p);
			Player otherP=GameManager.instance.GetPlayerWithID(result.playerID);
			if(p==otherP)
				continue;
			if(otherP != null)
			{
				for (int k = 0; k < otherP.bodyParts.Count; k++) {
					GameObj goPlayer =otherP.bodyParts[k];
					
					float deltaX = headPos.x - goPlayer.Position.x;
					float deltaY = headPos.y - goPlayer.Position.y;
					float distance = (goPlayer.Scale + p.head.Scale)/2;
					// Index 0 is the other player's head: in a head-on hit the larger bodySize
					// survives, and on a tie the moving player p dies. Any other part kills p
					// outright. The winner gets kill credit only if it is the human player.
					if(k == 0){
						if(deltaX * deltaX + deltaY * deltaY < distance*distance){
							if(p.bodySize > otherP.bodySize){
								otherP.Loose(0);
								if(p.IsPlayer())
									XpManager.instance.AddKill();
								break;
							}else{
								p.Loose(0);
								if(otherP.IsPlayer())
									XpManager.instance.AddKill();
								break;
							}
						}
					}else{
						if(deltaX * deltaX + deltaY * deltaY < distance*distance){
							p.Loose(0);
							if(otherP.IsPlayer())
								XpManager.instance.AddKill();
							break;
						}
					}
				}
			}

		}
	}
	public void PlayersToStaticCollision(List<Player> players){
		for (int i = 0; i < players.Count; i++) {
			Player p=players[i];
			
			Vector2 pos=p.head.Position;
			// A magnet widens the scan from 3x3 to 7x7 cells around the head.
			int minX = Mathf.Clamp ((int)pos.x-(p.isUsingMagnet ? 3 : 1), 0, resolution-1);
			int maxX = Mathf.Clamp ((int)pos.x+(p.isUsingMagnet ? 3 : 1), 0, resolution-1);
			int minY = Mathf.Clamp ((int)pos.y-(p.isUsingMagnet ? 3 : 1), 0, resolution-1);
			int maxY = Mathf.Clamp ((int)pos.y+(p.isUsingMagnet ? 3 : 1), 0, resolution-1);

			for (int j = minX; j <= maxX; j++) {
				for (int k = minY; k <= maxY; k++) {
					var goList= map[( k)*resolution +(j)];
					for (int m = 0; m < goList.Count; m++) {
						if(goList[m].isStatic){
							float deltaX = goList[m].go.transform.position.x - pos.x;
							float deltaY = goList[m].go.transform.position.y - pos.y;
							float distance = goList[m].size / 2 + (p.head.Scale)/2;
							// The squared contact radius is multiplied by 2, or by 6 with a
							// magnet. With size 0.5 and head scale 1, distance is 0.75, so the
							// squared threshold is 1.125, a radius of about 1.06, and with a
							// magnet it is 3.375, a radius of about 1.84.
							float realDistance=distance*distance*(p.isUsingMagnet?6:2);
							if(deltaX * deltaX + deltaY * deltaY < realDistance){
								if(p.IsPlayer())
									XpManager.instance.AddEatableMass();
								if(p.IsPlayer())
									GameManager.instance.guiManager.PlayEatAudio();
								// Toggling before the check plays the particle effect on every
								// second item eaten.
								particlePlay = !particlePlay;
								if(particlePlay)
									ParticleManager.instance.PlayParticle(goList[m].go.transform.position);
								switch(goList[m].eateabType){
								case(EatableType.randomEatable):
									if(p.IsPlayer())
										p.Earn(1);
									else 
										p.Earn(2);
									// The same GameObject is respawned at a random cell before the
									// old entry is removed, so each random item is recycled rather
									// than destroyed.
									SpawnRandomEatable(goList[m].go);
									RemoveEatableFromMap(goList[m]);
									break;
								case(EatableType.deadEatable):
									if(p.IsPlayer())
										p.Earn(1);
									else
										p.Earn(2);
									poolManager.instance.AddEjectedMassesToPool(goList[m].go);
									goList.RemoveAt(m);

									break;
								}
								// Each branch removed the current entry, so stepping back
								// re-examines the entry that shifted into index m.
								m--;
								continue;
							}
						}
						
					}
				}
			}
		}
	}
	public void PlayersToBoosterCollision(List<Player> players, List<Booster> boosters) {
		if(boosters.Count <= 0 || players.Count <= 0)
			return;
		for (int i = 0; i < players.Count; i++) {
			Player p = players[i];
			if(p.isDead)
				continue;
			for (int j = 0; j < boosters.Count; j++) {
				Booster b = boosters[j];
				if(!b.isLive)
					continue;
				float deltaX = b.Position.x - p.head.Position.x;
				float deltaY = b.Position.y - p.head.Position.y;
				// The player's reach here uses bodySize rather than head scale. A booster is only
				// consumed when its effect is not already active on the player.
				float distance = b.Scale / 2 + (p.bodySize)/2;
				if(deltaX * deltaX + deltaY * deltaY < distance*distance) {
					switch(b.boosterType) {
					case BoosterType.ghost :
						if(!p.isUsingGhostBooster) {
							BoosterManager.instance.PassiveBooster(b);
							p.UseGhostBooster();
						}
						break;
					case BoosterType.grow2x :
						if(!p.isUsingDoubleGrowBooster) {
							BoosterManager.instance.PassiveBooster(b);
							p.UseDoubleGrowBooster();
						}
						break;
					case BoosterType.magnet :
						if(!p.isUsingMagnet) {
							BoosterManager.instance.PassiveBooster(b);
							p.UseMagnetBooster();
						}
						break;
					}

				}
			}
		}
	}
	/// <summary>
	/// Steps one unit at a time and rounds each point to a cell. The result is the number of clear
	/// steps before a hit. With no hit it ends once past maxDistance, so maxDistance 15 returns 15,
	/// and a hit on the first step returns 0.
	/// </summary>
	public int RayCast(Vector2 start, Vector2 direction, int maxDistance,Player player) {
		int distance=-1;
		bool colHit = false;
		direction = direction.normalized;
		Vector2 currPos=start;
		while (!colHit)
		{
			currPos += direction;
			colHit=BorderCheck(Mathf.RoundToInt(currPos.x),Mathf.RoundToInt(currPos.y), player.playerID);
			distance++;
			if ((currPos - start).sqrMagnitude > maxDistance * maxDistance)
			{			
				colHit = true;
			}
		}
		return distance;
	}
	
	public void AddDeadBody(GameObj go) {
		int i = Mathf.Clamp((int)go.Position.x, 0, resolution-1);
		int j = Mathf.Clamp((int)go.Position.y, 0, resolution-1);
		map[j*resolution + i].Add(new ColInfo(go.Scale, go.Transform.gameObject, EatableType.deadEatable, go.Position));
	}
	
	/// <summary>
	/// Steps half a unit at a time, so the returned distance counts half-steps. With no hit, the
	/// result keeps distance = maxDistance and playerID = -1.
	/// </summary>
	public ColResult RayCastForPlayers(Vector2 start, Vector2 direction, int maxDistance,Player player) {
		int distance=-1;
		bool colHit = false;
		direction = direction.normalized/2;
		Vector2 currPos=start;
		ColResult result = new ColResult();
		result.distance = maxDistance;
		result.playerID = -1;
		int colPlayerID = -1;
		while (!colHit)
		{
			
			currPos += direction;

			colPlayerID=BorderOrPlayerCheck(Mathf.RoundToInt(currPos.x),Mathf.RoundToInt(currPos.y), player.playerID);
			colHit= colPlayerID != -1;
			distance++;
			if(colPlayerID != -1){
				result.distance = distance;
				result.playerID = colPlayerID;
				break;
			}
			if ((currPos - start).sqrMagnitude > maxDistance * maxDistance)
			{			
				colHit = true;
			}
		}
		return result;
	
	}

	/// <summary>
	/// Cells outside the grid count as a hit. Inside, only the last entry of the cell is compared
	/// with id.
	/// </summary>
	bool BorderCheck(int i,int j, int id){
		if (i < 0 || j < 0 || i > resolution -1  || j > resolution - 1)
			return true;
		List<ColInfo> cols = map [j * resolution + i];
		int colPlayerID = -1;
		for (int k = 0; k < cols.Count; k++) {
			colPlayerID=cols[k].playerID;
		}
		return colPlayerID == id;
	}
	/// <summary>
	/// Outside the grid this reports ID 0 so the ray stops there. The cell's last entry decides the
	/// result, and a match with the caller's own ID is reported as no hit (-1).
	/// </summary>
	int BorderOrPlayerCheck(int i,int j, int id){
		if (i < 0 || j < 0 || i > resolution -1  || j > resolution - 1)
			return 0;
		
		List<ColInfo> cols = map [j * resolution + i];
		int colPlayerID = -1;
		for (int k = 0; k < cols.Count; k++) {
			colPlayerID=cols[k].playerID;
		}
		return (colPlayerID == id)?-1:colPlayerID ;
	}
	
	/// <summary>
	/// Appends only static entries from the square of cells within range, without clearing the
	/// list, so callers clear it first. A range of 5 covers up to 11x11 cells.
	/// </summary>
	public void GetNearObjects(Vector2 position,List<ColInfo> nearObjects, int range = 5) {
		int minI = Mathf.Clamp ((int)position.x - range, 0, resolution-1);
		int maxI = Mathf.Clamp ((int)position.x + range, 0, resolution-1);
		int minJ = Mathf.Clamp ((int)position.y - range, 0, resolution-1);
		int maxJ = Mathf.Clamp ((int)position.y + range, 0, resolution-1);
		
		for (int i = minI; i <= maxI; i++) {
			for (int j = minJ; j <= maxJ; j++) {	
			     List<ColInfo> l= map[( j)*resolution +( i)];
				for (int k=0;k<l.Count; k++) {
					if(l[k].isStatic)
						nearObjects.Add(l[k]);
				}
			}
		}
	}
	
}
