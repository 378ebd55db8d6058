/*
 * Holds the spawn settings for the current level in static fields: chances for static and
 * explosive barrels, low and high barriers, dynamic barrels, cars, vans, zombies, star and magnet
 * bonuses and skate, chainsaw and shotgun pickups, plus generation distances and counts. Init
 * starts from StageHandler.stageStartLevel, and each LevelUp clears every setting with Reset, maps
 * the incoming level number to one of the presets 0 to MAX_LEVEL, sometimes at random, and writes
 * that preset's values. The three pickup chances are then chosen from how many chainsaws and
 * shotguns LoopHandler reports.
 */
using UnityEngine;

[System.Serializable]
public class LevelsConfigurator : MonoBehaviour {
  /****
   * common structures for the levels
   ****/

  public static			int		MAX_LEVEL = 11;

  /// <summary>
  /// Every field ending in _PROB is set to a whole number from 0 to 100 in each preset; paired
  /// chances such as static and explosive barrels do not always add up to 100.
  /// </summary>
  public static			int		BARRELS_STATIC_PROB;
  public static			int		BARRELS_EXPLOSIVE_PROB;
  public static			int		BARRIERS_LOW_PROB;
  public static			int		BARRIERS_HIGH_PROB;
  /// <summary>
  /// Float so a preset can use a fractional spacing, as preset 7 does with 12.5.
  /// </summary>
  public static			float		OBSTACLES_GEN_DIST;
  public static			int		OBSTACLE_COUNT;

  /// <summary>
  /// Obstacles that move; their spacing is set separately in OBSTACLES_DYN_GEN_DIST.
  /// </summary>
  public static			int		BARRELS_DYNAMIC_PROB;
  public static			int		VEHICLES_CAR_PROB;
  public static			int		VEHICLES_VAN_PROB;
  public static			float		OBSTACLES_DYN_GEN_DIST;

  /// <summary>
  /// ZOMBIE_PROB, ZOMBIES_GEN_DIST and ZOMBIE_COUNT are set together in each preset.
  /// </summary>
  public static			int		ZOMBIE_PROB;
  public static			float		ZOMBIES_GEN_DIST;
  public static			int		ZOMBIE_COUNT;

  public static			int		BONUS_STAR_PROB;
  public static			int		BONUS_MAGNET_PROB;

  /// <summary>
  /// Pickup chances are the only settings not written by the preset branches; they depend on weapon
  /// counts instead of level.
  /// </summary>
  public static			int		ITEM_SKATE_PROB;
  public static			int		WPN_CHAINSAW_PROB;
  public static			int		WPN_SHOTGUN_PROB;


  /// <summary>
  /// MAX_LEVEL is a writable static, so it is put back to 11 here before LevelUp compares against
  /// it.
  /// </summary>
  public virtual void		Init() {
	MAX_LEVEL = 11;
	
    // Turns the component back on after Clear.
    enabled = true;

    LevelUp(StageHandler.stageStartLevel);
  }

  /// <summary>
  /// Maps any integer level to a preset index from 0 to 11, then writes that preset. Levels 0 to 4
  /// map in pairs, levels at or above 5 with remainder 0 or 1 modulo 5 take the straight-skate
  /// path, and the rest take the chaotic path.
  /// </summary>
  public virtual void 		LevelUp(int currentLevel) {
    // Zeroing first means the pickup chances stay 0 when the player holds neither weapon, since no
    // branch below sets them in that case.
    Reset();

    if (currentLevel == 0) {		// free skate							  3 stars
      currentLevel = 0;
    } else if (currentLevel == 1 || currentLevel == 2) { // easy skate       3 stars
      currentLevel = 1;
    } else if (currentLevel == 3 || currentLevel == 4) {		// easy skate  3 stars
      currentLevel = 2;
	} else {
      // Catches 5, 6, 10, 11, 15, 16, 20 and so on; negative inputs such as -5 also land here
      // because C# keeps the sign of the remainder.
      if (currentLevel % 5 == 0 || currentLevel % 5 == 1) {		// straight skate
		// Random.Range with integers excludes its upper bound, so this gives preset 5 or 6 below
		// level 10 and 7 to 10 from level 10 up.
		if (StageHandler.envState == StageHandler.METRO_STATE || ElementsGenerator.currentYGenPos < 0) {
		  if (currentLevel < 10) {
            currentLevel = Random.Range(5, 7);
		  } else {
            currentLevel = Random.Range(7, 11);
		  }
        } else {
          if (currentLevel < 10) {
            // Below level 10 off the metro, the straight path always uses preset 4.
            currentLevel = 4;
          } else {
            // more challenging bonus levels
            float levelRand = Random.Range(1, 101);
            // The roll is an integer from 1 to 100, so 1 to 30 gives preset 4 (30%), 31 to 60
            // gives MAX_LEVEL (30%) and 61 to 100 gives preset 10 (40%); the last test always
            // holds.
            if (levelRand <= 30) {
              currentLevel = 4;
            } else if (levelRand <= 60) {
              currentLevel = MAX_LEVEL;
            } else if (levelRand <= 100) {
              currentLevel = 10;
            }
          }
        }
      } else {		// default = random chaotic levels
        // Fixed pairs pick presets 3 to 9; for example level 12 has remainder 2 modulo 5 and maps
        // to preset 5, while level 10 never gets here.
        if (currentLevel == 7 || currentLevel == 8) {
          currentLevel = 3;
        } else if (currentLevel == 9 || currentLevel == 12) { 
          currentLevel = 5;
        } else if (currentLevel == 13 || currentLevel == 14) { 
          currentLevel = 6;
        } else if (currentLevel == 17 || currentLevel == 18) { 
          currentLevel = 7;
        } else if (currentLevel == 19 || currentLevel == 22) { 
          currentLevel = 8;
        } else if (currentLevel == 23 || currentLevel == 24) { 
          currentLevel = 9;
        } else {
          // Any other chaotic level, such as 27, gets preset 6 to 10 at random.
          currentLevel = Random.Range(6, 11);
        }
      }
    }

    // With MAX_LEVEL at 11 this is the vehicle-only preset, reached only through the 30% roll at
    // level 10 and above.
    if (currentLevel == MAX_LEVEL) {
      /****
        * Obstacles config
        ****/
      BARRELS_STATIC_PROB		= 0;	// 0%
      BARRELS_EXPLOSIVE_PROB		= 0;

      BARRIERS_LOW_PROB		= 0;	// 0%
      BARRIERS_HIGH_PROB		= 0;

      // With OBSTACLE_COUNT at 0 the spacing is left at 0 as well.
      OBSTACLES_GEN_DIST		= 0;
      OBSTACLE_COUNT		= 0;
		
      /****
        * Dynamic Obstacles config
        ****/
      BARRELS_DYNAMIC_PROB	= 0;

      // Cars and vans together make 100 here, with the shortest dynamic spacing of any preset.
      VEHICLES_CAR_PROB		= 40;
      VEHICLES_VAN_PROB		= 60;

		// No zombies and no static obstacles in this preset.
		OBSTACLES_DYN_GEN_DIST	= 4;
		
      /****
        * Zombies config
        ****/
      ZOMBIE_PROB		= 0;	// minimum chance
      ZOMBIES_GEN_DIST	= 0;
      ZOMBIE_COUNT		= 0;

      /****
        * Bonus config
        ****/
      BONUS_STAR_PROB		= 100;
      BONUS_MAGNET_PROB	= 100;
    } else if (currentLevel == 10) {
      /****
        * Obstacles config
        ****/
      BARRELS_STATIC_PROB		= 80;
      BARRELS_EXPLOSIVE_PROB	= 20;

      BARRIERS_LOW_PROB		= 0;	// 0%
      BARRIERS_HIGH_PROB		= 0;

      OBSTACLES_GEN_DIST		= 10;
      OBSTACLE_COUNT		= 3;
		
      /****
        * Dynamic Obstacles config
        ****/
      BARRELS_DYNAMIC_PROB	= 50;

      // Vans only, at half chance.
      VEHICLES_CAR_PROB		= 0;
      VEHICLES_VAN_PROB		= 50;

		OBSTACLES_DYN_GEN_DIST	= 6;
		
      /****
        * Zombies config
        ****/
      ZOMBIE_PROB		= 100;
      ZOMBIES_GEN_DIST	= 4;
      ZOMBIE_COUNT		= 3;

      /****
        * Bonus config
        ****/
      BONUS_STAR_PROB		= 100;
      BONUS_MAGNET_PROB	= 100;
    } else if (currentLevel == 9) {		// road closed and 0
      /****
        * Obstacles config
        ****/
      BARRELS_STATIC_PROB		= 25;
      BARRELS_EXPLOSIVE_PROB	= 10;

      // From here down to preset 5 the barrier chances mix low and high, while static barrels stay
      // at 25 and explosive ones at 10.
      BARRIERS_LOW_PROB		= 20;
      BARRIERS_HIGH_PROB		= 40;

      OBSTACLES_GEN_DIST		= 10;
      // Presets 9, 8 and 7 differ mainly in obstacle count, spacing and zombie count.
      OBSTACLE_COUNT		= 2;	// always 2 objects
		
      /****
        * Dynamic Obstacles config
        ****/
      BARRELS_DYNAMIC_PROB	= 20;

      VEHICLES_CAR_PROB		= 40;
      VEHICLES_VAN_PROB		= 40;

		OBSTACLES_DYN_GEN_DIST	= 8;
		
      /****
        * Zombies config
        ****/
      ZOMBIE_PROB		= 100;
      ZOMBIES_GEN_DIST	= 4;
      ZOMBIE_COUNT		= 3;

      /****
        * Bonus config
        ****/
      BONUS_STAR_PROB		= 100;
      BONUS_MAGNET_PROB	= 100;
    } else if (currentLevel == 8) {		// road closed and 1
      /****
        * Obstacles config
        ****/
      BARRELS_STATIC_PROB		= 25;
      BARRELS_EXPLOSIVE_PROB	= 10;

      BARRIERS_LOW_PROB		= 20;
      BARRIERS_HIGH_PROB		= 45;

      OBSTACLES_GEN_DIST		= 10;
      // Compared with preset 9: one obstacle, a higher high-barrier chance and wider dynamic
      // spacing.
      OBSTACLE_COUNT		= 1;
	
      /****
        * Dynamic Obstacles config
        ****/
      BARRELS_DYNAMIC_PROB	= 40;

      VEHICLES_CAR_PROB		= 40;
      VEHICLES_VAN_PROB		= 20;

		OBSTACLES_DYN_GEN_DIST	= 10;
		
      /****
        * Zombies config
        ****/
      ZOMBIE_PROB		= 100;
      ZOMBIES_GEN_DIST	= 4;
      ZOMBIE_COUNT		= 3;

      /****
        * Bonus config
        ****/
      BONUS_STAR_PROB		= 100;
      BONUS_MAGNET_PROB	= 100;
    } else if (currentLevel == 7) {		// road closed and 2
      /****
        * Obstacles config
        ****/
      BARRELS_STATIC_PROB		= 25;
      BARRELS_EXPLOSIVE_PROB	= 10;

      BARRIERS_LOW_PROB		= 20;
      BARRIERS_HIGH_PROB		= 45;

      // Widest static spacing of the three road-closed presets, with three obstacles and one
      // zombie.
      OBSTACLES_GEN_DIST		= 12.5f;
      OBSTACLE_COUNT		= 3;
	
      /****
        * Dynamic Obstacles config
        ****/
      BARRELS_DYNAMIC_PROB	= 40;

      VEHICLES_CAR_PROB		= 50;
      VEHICLES_VAN_PROB		= 10;

		OBSTACLES_DYN_GEN_DIST	= 10;
		
      /****
        * Zombies config
        ****/
      ZOMBIE_PROB		= 100;
      ZOMBIES_GEN_DIST	= 4;
      ZOMBIE_COUNT		= 1;

      /****
        * Bonus config
        ****/
      BONUS_STAR_PROB		= 100;
      BONUS_MAGNET_PROB	= 100;
    } else if (currentLevel == 6) {		// fast skate + 5 barricades
      /****
        * Obstacles config
        ****/
      BARRELS_STATIC_PROB		= 25;
      BARRELS_EXPLOSIVE_PROB	= 10;

      BARRIERS_LOW_PROB		= 20;
      BARRIERS_HIGH_PROB		= 45;

      OBSTACLES_GEN_DIST		= 15;
      OBSTACLE_COUNT		= 2;
	
      /****
        * Dynamic Obstacles config
        ****/
      BARRELS_DYNAMIC_PROB	= 60;

      VEHICLES_CAR_PROB		= 30;
      VEHICLES_VAN_PROB		= 10;

		OBSTACLES_DYN_GEN_DIST	= 10;	// 10m for stage00
		
      /****
        * Zombies config
        ****/
      ZOMBIE_PROB		= 100;	// 100%
      ZOMBIES_GEN_DIST	= 6;	// 6m away
      ZOMBIE_COUNT		= 2;

      /****
        * Bonus config
        ****/
      BONUS_STAR_PROB		= 100;
      BONUS_MAGNET_PROB	= 100;
    } else if (currentLevel == 5) {		// fast skate
      /****
        * Obstacles config
        ****/
      BARRELS_STATIC_PROB		= 25;
      BARRELS_EXPLOSIVE_PROB	= 10;

      BARRIERS_LOW_PROB		= 20;
      BARRIERS_HIGH_PROB		= 45;

      OBSTACLES_GEN_DIST		= 15;
      OBSTACLE_COUNT		= 2;
	
      /****
        * Dynamic Obstacles config
        ****/
      BARRELS_DYNAMIC_PROB	= 100;

      VEHICLES_CAR_PROB		= 0;
      VEHICLES_VAN_PROB		= 0;

		OBSTACLES_DYN_GEN_DIST	= 10;	// 10m for stage00
		
      /****
        * Zombies config
        ****/
      ZOMBIE_PROB		= 100;	// 100%
      ZOMBIES_GEN_DIST	= 8;
      ZOMBIE_COUNT		= 1;

      /****
        * Bonus config
        ****/
      BONUS_STAR_PROB		= 100;
      BONUS_MAGNET_PROB	= 100;
    } else if (currentLevel == 4) {		// straight skate
      /****
        * Obstacles config
        ****/
      BARRELS_STATIC_PROB		= 0;	// 0%
      BARRELS_EXPLOSIVE_PROB	= 0;

      BARRIERS_LOW_PROB		= 0;	// 0%
      BARRIERS_HIGH_PROB		= 0;

      OBSTACLES_GEN_DIST		= 0;
      OBSTACLE_COUNT		= 0;
	
      /****
        * Dynamic Obstacles config
        ****/
      BARRELS_DYNAMIC_PROB	= 0;

      VEHICLES_CAR_PROB		= 90;
      VEHICLES_VAN_PROB		= 10;

		OBSTACLES_DYN_GEN_DIST	= 10;	// 10m for stage00
		
      /****
        * Zombies config
        ****/
      ZOMBIE_PROB		= 20;
      ZOMBIES_GEN_DIST	= 15;
      ZOMBIE_COUNT		= 1;

      /****
        * Bonus config
        ****/
      BONUS_STAR_PROB		= 100;
      BONUS_MAGNET_PROB	= 100;
    } else if (currentLevel == 3) {		// straight skate
      /****
        * Obstacles config
        ****/
      BARRELS_STATIC_PROB		= 0;	// 0%
      BARRELS_EXPLOSIVE_PROB	= 0;

      // Barriers only, split evenly between low and high, one at a time 15 apart.
      BARRIERS_LOW_PROB		= 50;
      BARRIERS_HIGH_PROB		= 50;

      OBSTACLES_GEN_DIST		= 15;
      OBSTACLE_COUNT		= 1;	// always 1 object
	
      /****
        * Dynamic Obstacles config
        ****/
      BARRELS_DYNAMIC_PROB	= 100;

      VEHICLES_CAR_PROB		= 0;
      VEHICLES_VAN_PROB		= 0;

		OBSTACLES_DYN_GEN_DIST	= 15;
		
      /****
        * Zombies config
        ****/
      ZOMBIE_PROB		= 80;
      ZOMBIES_GEN_DIST	= 10;
      ZOMBIE_COUNT		= 2;

      /****
        * Bonus config
        ****/
      BONUS_STAR_PROB		= 100;
      BONUS_MAGNET_PROB	= 100;
    } else if (currentLevel == 2) {
      /****
        * Obstacles config
        ****/
      BARRELS_STATIC_PROB		= 25;
      BARRELS_EXPLOSIVE_PROB	= 0;

      BARRIERS_LOW_PROB		= 50;
      BARRIERS_HIGH_PROB		= 25;

      OBSTACLES_GEN_DIST		= 15;
      OBSTACLE_COUNT		= 1;	// alwyas 1 object
		
      /****
        * Dynamic Obstacles config
        ****/
      BARRELS_DYNAMIC_PROB	= 0;	// minimum chance

      VEHICLES_CAR_PROB		= 0;
      VEHICLES_VAN_PROB		= 0;

		OBSTACLES_DYN_GEN_DIST	= 0;
		
      /****
        * Zombies config
        ****/
      ZOMBIE_PROB		= 100;
      ZOMBIES_GEN_DIST	= 10;
      ZOMBIE_COUNT		= 1;

      /****
        * Bonus config
        ****/
      BONUS_STAR_PROB		= 0;
      BONUS_MAGNET_PROB	= 100;
    } else if (currentLevel == 1) {
      /****
        * Obstacles config
        ****/
      BARRELS_STATIC_PROB		= 50;	// 50%
      BARRELS_EXPLOSIVE_PROB	= 0;

      BARRIERS_LOW_PROB		= 50;	// 50%
      BARRIERS_HIGH_PROB		= 0;

      OBSTACLES_GEN_DIST		= 15;
      OBSTACLE_COUNT		= 1;	// always 1 object
	
      /****
        * Dynamic Obstacles config
        ****/
      BARRELS_DYNAMIC_PROB	= 0;	// minimum chance

      VEHICLES_CAR_PROB		= 0;
      VEHICLES_VAN_PROB		= 0;

		OBSTACLES_DYN_GEN_DIST	= 0;
		
      /****
        * Zombies config
        ****/
      ZOMBIE_PROB		= 100;
      ZOMBIES_GEN_DIST	= 10;
      ZOMBIE_COUNT		= 1;

      /****
        * Bonus config
        ****/
      BONUS_STAR_PROB		= 0;
      BONUS_MAGNET_PROB	= 0;
    } else if (currentLevel == 0) {
      /****
        * Obstacles config
        ****/
      BARRELS_STATIC_PROB		= 0;	// 0%
      BARRELS_EXPLOSIVE_PROB	= 0;

      BARRIERS_LOW_PROB		= 0;	// 0%
      BARRIERS_HIGH_PROB		= 0;

      OBSTACLES_GEN_DIST		= 0;
      OBSTACLE_COUNT		= 0;
	
      /****
        * Dynamic Obstacles config
        ****/
      BARRELS_DYNAMIC_PROB	= 0;	// minimum chance

      VEHICLES_CAR_PROB		= 0;
      VEHICLES_VAN_PROB		= 0;

		OBSTACLES_DYN_GEN_DIST	= 0;
		
      /****
        * Zombies config
        ****/
      ZOMBIE_PROB		= 100;
      ZOMBIES_GEN_DIST	= 10;
      ZOMBIE_COUNT		= 1;

      /****
        * Bonus config
        ****/
      BONUS_STAR_PROB		= 0;
      BONUS_MAGNET_PROB	= 0;
    }

    // Holding both weapons gives 15 skate, 40 chainsaw and 30 shotgun; only chainsaws gives 15 and
    // 60; only shotguns gives 15 and 50. Holding neither leaves all three at 0 from Reset.
    if (LoopHandler.chainsawCount > 0 && LoopHandler.shotgunCount > 0) {
      ITEM_SKATE_PROB		= 15;
      WPN_CHAINSAW_PROB	= 40;
      WPN_SHOTGUN_PROB		= 30;
    } else if (LoopHandler.chainsawCount > 0 && LoopHandler.shotgunCount <= 0) {
      ITEM_SKATE_PROB		= 15;
      WPN_CHAINSAW_PROB	= 60;
      WPN_SHOTGUN_PROB		= 0;
    } else if (LoopHandler.chainsawCount <= 0 && LoopHandler.shotgunCount > 0) {
      ITEM_SKATE_PROB		= 15;
      WPN_CHAINSAW_PROB	= 0;
      WPN_SHOTGUN_PROB		= 50;
    }
  }

  /// <summary>
  /// Only disables the component; the static settings keep their last values until the next Reset
  /// or LevelUp.
  /// </summary>
  public virtual void		Clear() {
    enabled = false;
  }

  /// <summary>
  /// Zeroes every setting field except MAX_LEVEL.
  /// </summary>
  public virtual void		Reset() {
    BARRELS_STATIC_PROB		= 0;	// 0%
    BARRELS_EXPLOSIVE_PROB	= 0;

    BARRIERS_LOW_PROB		= 0;	// 0%
    BARRIERS_HIGH_PROB		= 0;

    OBSTACLES_GEN_DIST		= 0;
    OBSTACLE_COUNT		= 0;
	
    /****
	* Dynamic Obstacles config
	****/
    BARRELS_DYNAMIC_PROB	= 0;	// minimum chance

    VEHICLES_CAR_PROB		= 0;
    VEHICLES_VAN_PROB		= 0;

	OBSTACLES_DYN_GEN_DIST	= 0;
	
    /****
	* Zombies config
	****/
    ZOMBIE_PROB		= 0;	// minimum chance
    ZOMBIES_GEN_DIST	= 0;
    ZOMBIE_COUNT		= 0;

    /****
	* Bonus config
	****/
    BONUS_STAR_PROB		= 0;
    BONUS_MAGNET_PROB	= 0;

    ITEM_SKATE_PROB		= 0;
    WPN_CHAINSAW_PROB	= 0;
    WPN_SHOTGUN_PROB		= 0;
  }
}
