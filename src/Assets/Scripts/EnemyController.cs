using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-frame bot AI: stun handling, retargeting on a half-second timer, steering toward food or
/// fleeing and attacking, contact damage, and the spawn/death cycle. It relies on the GameLogic,
/// SoundManager and AdditObjController singletons.
/// </summary>
public class EnemyController : MonoBehaviour
{
	[Header("Skin")]
	public SpriteRenderer sprBody;	//спрайт скина, если вдруг понадобится
	public SpriteRenderer[] sprSubstr;	//а это спрайтовое ядро
	public SpriteRenderer[] sprCores;	//ядро на скине
	public SpriteRenderer sprShock;	//эффект удара

	//контроллеры ботов
    [Header("Controllers")]
    public EnemyController thisController;	//контроллер самого бота

	[Header("Physics variable")]
	public Rigidbody2D rBody;	//двигатель бота, за счет которого он передвигается
	public Transform bodyTransform;	//тело бота, крутящиеся, его будем поворачивать, чтобы бот первой своей частью вставал в направление движения и вращал ядро
	public float rotationSpeed = 3f;	//скорость разворота бота

	public float multiply = 0.01f;	//модификатор движения

	/// <summary>
	/// One cooldown is shared by player and bot contacts, so hitting one delays hitting the other.
	/// </summary>
	private float delayDamageTimer = 0.5f;	//задержка в нанесении урона
	private float delaySoundDamage;	//задержка проигрывания звука атаки
	private float delayRandSound;	//задержка проигрывания случайного звука

	/// <summary>
	/// An all-Infinity vector means no locked course. Any finite value is reused every frame until
	/// something resets it.
	/// </summary>
	private Vector3 notChangedDir = new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity);	//неизменяемое движение по направлению
	public Vector3 direction;	//направление движения

    [Header("Other")]
    public GameObject prtlSleep;	//эффект засыпания

	public GameObject objExplosion;	//эффект взрыва

	private Animator botAnimator;	//аниматор бота для скина
	private Animator botShockAnimator;	//аниматор эффекта удара
	public AudioSource audioSound;	//источник аудиозвуков бота

	//параметры для хп-бара и его имени
	public RectTransform trsHealthBar;
	public Text txtBarName;

	public int botLevel;	//уровень бота
	public int botChanceSetLevel;	//шанс появления такого-то бота

    private float findEnemyTimeLimit = .5f;	//лимит между проверками на дистанцию между врагом и монстром
    /// <summary>
    /// Starts at 1, so the first scan comes after one second and later scans every
    /// findEnemyTimeLimit.
    /// </summary>
    private float findEnemyTimer = 1;	//таймер для вышеуказанного действия

	private bool chanceAttack;	//шанс атаки

	//структура для нахождения цели бота
	private foodArray foodFind;

	//структуры для нахождения другого бота
	public struct enemyArray
    {
        public GameObject enemyObj;
        public Transform enemyTrs;
        public EnemyController enemyController;
    }

	//флаг об атаке игрока или бота
    private bool isPlayerInAttackZone = false;
    private bool isBotInAttackZone = false;
	//см. структуру выше
    private enemyArray enemyFind;

	//ХП бота
	public float enemyHealth;
	//максимальное ХП бота
	public float enemyMaxHealth;

	//параметры улучшения характеристик для бота
	[Range(0, 100)]
	public int enemyImprDamage;
	[Range(0, 100)]
    public int enemyImprHealth;
	[Range(0, 100)]
    public int enemyImprSpeed;

	//параметры улучшения характеристик для ядра
	[Range(1, 3)]
	public int enemyKitBodyType = 1;
	[Range(1, 3)]
    public int enemyKitView = 1;
	[Range(1, 3)]
	public int enemyKitSubstr = 1;
	[Range(1, 3)]
	public int enemyKitCore = 1;

	//статус бота "жив" или нет
	public bool isAlive = true;

    void Start()
    {
		findNearFood();	//поиск ближайшей еды

		delayRandSound = All_Variables.botDelayRandSound + Random.Range(0, All_Variables.botDelayRandSound);	//задержка случайного звука
    }

    private void Update()
    {
        Vector3 position = bodyTransform.position;	//вектор позиции ботов
        Vector2 newPosition = Vector2.zero;	//создаем вектор новой позиции
        float newZAngle = 0;	//будем вращать бота на опред. угол
        
		// While the global immobilize timer runs, the bot neither steers nor moves. Below 0.2 it
		// unfreezes early so it is ready to move when the timer ends. The constraint checks stop
		// the freeze and effect from being reapplied every frame.
		if (GameLogic.LinkOnObj.tempImmobilizeBot > 0)	//проверка на вяз бота и все что с ним связано
        {
            if (GameLogic.LinkOnObj.tempImmobilizeBot < 0.2f)
            {
                if (rBody.constraints != RigidbodyConstraints2D.FreezeRotation)
                {
                    unFreezeBot();
                    prtlSleep.SetActive(false);
                }
            }
            else
            {
                if (rBody.constraints != (RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation))
                {
                    freezeBot();
                    prtlSleep.SetActive(true);
                } 
            }

            return;	//выходим из Update, если бот оглушен
        }

		findEnemyTimer -= Time.deltaTime;	//декремент таймера
        if (findEnemyTimer <= 0)	//выполняем код каждые 0.5 сек для важных действий
        {
            findEnemyTimer = findEnemyTimeLimit;

			//если обнаружена новая еда, а бежим куда-то к старой
			if (foodFind.obj != null && foodFind.position != foodFind.obj.transform.position)
				notChangedDir = new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity);	//обнуляем новое направление для нового пути

			//если  не находится бот поблизости
			if (!isBotNear())
				findNearEnemy();	//провести поиск другого бота поблизости, который есть

            findNearFood();	//поиск ближайшей еды

			//если врага нет, то обнулить
            if (enemyFind.enemyObj != null && Vector2.Distance(bodyTransform.position, enemyFind.enemyTrs.position) >= (All_Variables.enemyDistanceEat - botLevel * All_Variables.enemyDistancePursuitCoef))
                enemyFind.enemyObj = null;

			//проверяем, можно ли атаковать игрока
            if (!isPlayerInAttackZone && isPlayerNear())
            {
                OnPlayerEnterAttackZone();	//да, атакуем
                isPlayerInAttackZone = true;
            }

			//проверяем, нельзя атаковать игрока
            if (isPlayerInAttackZone && !isPlayerNear())
            {
                isPlayerInAttackZone = false;
                OnPlayerExitAttackZone();		//если вышли из атакующей зоны
            }

			//проверяем, можно ли атаковать бота
            if (!isBotInAttackZone && enemyFind.enemyObj != null)
            {
                isBotInAttackZone = true;
                OnBotEnterAttackZone(enemyFind);	//да, бот в атакующей зоне
            }

			//проверяем, нельзя атаковать бота
            if (isBotInAttackZone && enemyFind.enemyObj == null)
            {
                isBotInAttackZone = false;
                OnBotExitAttackZone();	//если вышли из атакующей зоны
            }
        }

        // A locked course overrides all flee and attack steering until eating, a zone entry,
        // death, moved food or an obstacle resets it.
        if (isNotChangeDirection())	//если динамическая смена направления отключена
        {
            direction = notChangedDir;	//то используем жесткий курс
        }
        else
        {
            if (foodFind.obj != null)	//если есть еда поблизости
            {
                if (isNoPursuit() || isPursuitNearFood())	//или за нами никто не гонится
                {
                    direction = (foodFind.obj.transform.position - position).normalized;	//то движемся к так к еде
                    // Locking here means the next frames skip the player and bot decisions below
                    // until a reset.
                    notChangedDir = direction;	//и задаем жесткое направление движения
                }
            }

			//если рядом игрок, то решаем - атаковать или убегать
            if (isPursuitPlayerProfit())
            {
                Vector3 playerPos = GameLogic.LinkOnObj.plController.bodyTransform.position;	//делаем вектор позиции игрока
                // 1 means the player has the higher level, so the bot flees.
                if (playerOrBotStronger(thisController) == 1)	//если игрок сильнее бота
                    direction = (playerPos - position).normalized * -1;	//то обращаемся в бегство
                else	//иначе
                    direction = (playerPos - position).normalized;	//атакуем игрока
            }
            else if (isBotNear())	//если игрок не в зоне атаки, но рядом находится и достижим другой бот
            {
                // 2 means the other bot has the higher level.
                if (whoBotIsStronger(thisController, enemyFind.enemyController) == 2)	//если другой бот сильнее тебя, то ты бежишь
                    direction = (enemyFind.enemyTrs.position - position).normalized * -1;
                else	//иначе атакуешь его
                    direction = (enemyFind.enemyTrs.position - position).normalized;
            }
        }

        // Subtracting 90 makes local +Y the forward axis. Atan2 gives -180..180, so after the
        // shift the range is -270..90 and normalizing maps it to 0..360.
        newZAngle = normalizeAngle(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f);	//проводим поворот

		//оптимизация масштабов движения
        float angle1 = (360 - Mathf.Abs(newZAngle - bodyTransform.eulerAngles.z)) / 360;	//угол 1
        // This covers turns across 0 degrees. For example, facing 350 toward 10 gives angle1 0.056
        // but angle2 1.
        float angle2 = (360 - Mathf.Abs(360 - (bodyTransform.eulerAngles.z + newZAngle))) / 360;	//угол 2
        // The larger of the two measures ends up in angle2 and becomes the speed factor.
        if (angle1 <= 1 && angle1 > angle2 || angle2 > 1) angle2 = angle1;	//если угол 2 - больше 1

		//вычисляем конечную позицию
        newPosition = new Vector2(position.x, position.y) + 
            new Vector2(direction.x, direction.y) * (All_Variables.standartSpeed + enemyImprSpeed * All_Variables.improSpeedCoef) 
			* multiply * Time.deltaTime * angle2;	//учитываем скорость игрока и умножаем на оптимизацию

        rBody.MovePosition(newPosition);	//двигаемся в новую позицию
        // Lerp by deltaTime*rotationSpeed eases toward the target angle without snapping.
        bodyTransform.rotation = Quaternion.Lerp(bodyTransform.rotation, Quaternion.Euler(0, 0, newZAngle), Time.deltaTime * rotationSpeed);	//медленный поворот тела бота

        // While sound is off the random-sound timer is paused, not counting down.
        if (PlayerPrefs.GetInt("Settings_Sound") == 1)
        {
            //проигрывание случайного звука
            if (delayRandSound > 0) { delayRandSound -= Time.deltaTime; }
            else
            {
                audioSound.clip = SoundManager.LinkOnObj.audioRandMonster[Random.Range(0, SoundManager.LinkOnObj.audioRandMonster.Length)];
                audioSound.Play();

                // The next random sound waits between the base delay and about twice it.
                delayRandSound = All_Variables.botDelayRandSound + Random.Range(0, All_Variables.botDelayRandSound);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D trigger)	//при пересечении триггеров
    {
        if(trigger.gameObject.tag == "Food" || trigger.gameObject.tag == "FoodMonster")
        {
			// Dead bots do not eat, so a dying body cannot consume food it touches.
			if(isAlive)
				OnEatFood(trigger.gameObject);	//если попал в триггер еды, то съедаем её
		}
    }

    /// <summary>
    /// Runs every physics step while touching, so the timers below count down only during contact.
    /// </summary>
    private void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")    //при столкновении с игроком
        {
            // No damage is exchanged outside the in-game interface state.
            if (GameLogic.LinkOnObj.getGameStatus() != GameLogic.INTERFACE_GAME) return;	//если игра не в игровом состоянии

            //проверяем задержки
            if (delaySoundDamage > 0) { delaySoundDamage -= Time.deltaTime; }
            if (delayDamageTimer > 0) { delayDamageTimer -= Time.deltaTime; }
            else
            {
				//высчитываем урон
                float enemyAngle = bodyTransform.eulerAngles.z;
                float playerAngle = GameLogic.LinkOnObj.plController.bodyTransform.eulerAngles.z;
                // eulerAngles are 0..360, so the difference can reach 360. For example, 10 and 200
                // give 190, which lies inside the 110..250 opposite-facing band.
                float angleVars = Mathf.Abs(enemyAngle - playerAngle);
                // A positive local y means the player lies on this bot's forward side.
                float localPos = bodyTransform.InverseTransformPoint(coll.gameObject.transform.position).y;

                // Ability type 2 sets the player's damage multiplier, and the damage bonus doubles
                // it. For example, 1.5 becomes 3.
                float addCoef = GameLogic.LinkOnObj.plController.TempAbilType == 2 ? GameLogic.LinkOnObj.plController.TempAbilCoef : 1;

                if (PlayerPrefs.GetInt("Data_Bonus_" + PlayerController.BUFF_INC_DAMAGE) == 1)
                    addCoef *= 2;

                // In this case both sides take damage. The bot's loss is credited to the player
                // (1), and the player is spared while bots are immobilized.
                if (Mathf.Abs(angleVars - 180) <= 70)    //если мы позади врага
                {
					//получение хп бота врагом
                    setEnemyHealth(getEnemyHealth() - GameLogic.LinkOnObj.generateImproveDamage(GameLogic.LinkOnObj.plController.getPlayerImprove(GameLogic.IMPROVE_DAMAGE)) * addCoef, 1);
                    if (GameLogic.LinkOnObj.tempImmobilizeBot <= 0) GameLogic.LinkOnObj.plController.setPlayerHealth(GameLogic.LinkOnObj.plController.getPlayerHealth() - GameLogic.LinkOnObj.generateImproveDamage(enemyImprDamage));	//получение урона игроком, если не действует баф оглушения

                    if (delaySoundDamage <= 0)	//если задержка звука исчерпана
                    {
                        SoundManager.LinkOnObj.playMonsterAttack();	//проигрываем звук атаки бота
                        // Waiting the clip length keeps attack sounds from overlapping.
                        delaySoundDamage = SoundManager.LinkOnObj.sourceSound.clip.length;	//усанавливаем задержку
                    }
                }
                else
                {
					//высчитываем урон от бота к игроку
                    if (localPos >= 0 && GameLogic.LinkOnObj.tempImmobilizeBot <= 0) GameLogic.LinkOnObj.plController.setPlayerHealth(GameLogic.LinkOnObj.plController.getPlayerHealth() - GameLogic.LinkOnObj.generateImproveDamage(enemyImprDamage));
                    else setEnemyHealth(getEnemyHealth() - GameLogic.LinkOnObj.generateImproveDamage(GameLogic.LinkOnObj.plController.getPlayerImprove(GameLogic.IMPROVE_DAMAGE)) * addCoef, 1);

                    if (delaySoundDamage <= 0)	//если задержка звука исчерпана
                    {
                        SoundManager.LinkOnObj.playMonsterAttack();	//проигрываем звук атаки бота
                        delaySoundDamage = SoundManager.LinkOnObj.sourceSound.clip.length;	//устанавливаем задержку
                    }
                }

                delayDamageTimer = .5f;	//устанавливаем задержку атаки
            }
        }

        // Only the bot held as the current target can be damaged. Contact with other bots is
        // ignored.
        if (coll.gameObject.tag == "Enemy" && coll.gameObject == enemyFind.enemyObj)	//при столкновении с врагом
        {
            if (delayDamageTimer > 0) { delayDamageTimer -= Time.deltaTime; }	//декремент задержки атаки
            else
            {
				//высчитываем урон
                float myAngle = bodyTransform.eulerAngles.z;
                float enemyAngle = enemyFind.enemyTrs.eulerAngles.z;
                float angleVars = Mathf.Abs(myAngle - enemyAngle);
                float localPos = bodyTransform.InverseTransformPoint(coll.gameObject.transform.position).y;

                // Head-on means facing within 20 degrees of opposite with the other at least 0.5
                // ahead. Both branches use this bot's own damage level, and the other bot runs the
                // same check from its side.
                if (Mathf.Abs(angleVars - 180) <= 20 && localPos >= 0.5f)	//если враги смотрят друг на друга
                {
					//то получаем урон сами
                    setEnemyHealth(getEnemyHealth() - GameLogic.LinkOnObj.generateImproveDamage(enemyImprDamage), -1);
                }
                else if (localPos >= 0.5f)	//иначе наносим урон врагу
                {
                    // No whoDamage is passed, so a kill here is not credited to the player.
                    enemyFind.enemyController.setEnemyHealth(enemyFind.enemyController.getEnemyHealth() - GameLogic.LinkOnObj.generateImproveDamage(enemyImprDamage));
                }

                delayDamageTimer = .5f;	//устанавливаем задержку атаки
            }
        }
    }

    void OnCollisionEnter2D(Collision2D coll)	//при столкновении с некими игровыми объектами
    {
        // Walls and solid obstacles force a retarget and a locked course toward the new food. If
        // nothing is found, foodFind.position still holds the previous target.
        if (coll.gameObject.tag == "LevelBorder" || (coll.gameObject.tag == "Let" && !coll.gameObject.GetComponent<CircleCollider2D>().isTrigger))	//если мы попали в объект, являющимся препятствием
        {
            findNearFood();	//то, чтобы сбить цель, выполняем новую локацию еды
            notChangedDir = (foodFind.position - bodyTransform.position).normalized;	//и выставляем целевое направление на новую еду
        }
    }

    /// <summary>
    /// reason is forwarded to spawnMonsterEat. A value of 1 marks a player kill.
    /// </summary>
    public void onEnemyDeath(GameObject gObject, int reason = -1)	//смерть бота
    {
		//если атакованный бот атакует и у нас
        if (enemyFind.enemyObj != null && enemyFind.enemyController.enemyFind.enemyObj != null) 
        {
            enemyFind.enemyController.enemyFind.enemyObj = null;
        }

		//анулируем статус атаки и найденную еду
        enemyFind.enemyObj = null;
        foodFind.obj = null;

		//переключение статуса "жив" на "мертв"
        isAlive = false;

		//спавним еду у бота
        GameLogic.LinkOnObj.spawnMonsterEat(gObject, reason);

		//запускаем эффект взрыва
        objExplosion.SetActive(true);

        botAnimator.SetTrigger("explosion");	//включаем триггер анимации взрыва
        // Freezing holds the body in place while the explosion plays.
        freezeBot();	//замораживаем бота
        
        audioSound.clip = SoundManager.LinkOnObj.audioMonsterExplode;	//проигрываем звук взрыва
        audioSound.Play();

        notChangedDir = new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity);	//обнуляем режим жесткого направления
    }

    /// <summary>
    /// Call this before the death path or spawnBot, because they use botAnimator, which is first
    /// cached here.
    /// </summary>
    public void onEnemySpawn(int botCount)	//спавн бота
    {
        chanceAttack = false;	//обнуляем шанс атаки

		//обнуляем характеристики бота
        setEnemyImprove(GameLogic.IMPROVE_DAMAGE, 0);
        setEnemyImprove(GameLogic.IMPROVE_HEALTH, 0);
        setEnemyImprove(GameLogic.IMPROVE_SPEED, 0);
		//обнуляем уровии характеристик ядра
        setEnemyKit(GameLogic.KIT_BODY_TYPE, 1);
        setEnemyKit(GameLogic.KIT_BODY_VIEW, 1);
        setEnemyKit(GameLogic.KIT_SUBSTR, 1);
        setEnemyKit(GameLogic.KIT_CORE, 1);

		//генерация предела улучшения бота
        int improsCount = botLevel - 1;
        int randImpro;
        int iterations = 0;

        for (int impros = improsCount; impros > 0; impros--)
        {
			//ограничение на число итераций
            if (iterations > 50)
                impros = 0;
            iterations++;

            // The integer overload excludes 3, so only 0, 1 or 2 come back, and 2 means speed.
            randImpro = Random.Range(0, 3);	//новый рандом

            if (randImpro == 0)
                setEnemyImprove(GameLogic.IMPROVE_DAMAGE, getEnemyImprove(GameLogic.IMPROVE_DAMAGE) + 1);
            else if (randImpro == 1)
                setEnemyImprove(GameLogic.IMPROVE_HEALTH, getEnemyImprove(GameLogic.IMPROVE_HEALTH) + 1);
            else
                setEnemyImprove(GameLogic.IMPROVE_SPEED, getEnemyImprove(GameLogic.IMPROVE_SPEED) + 1);
        }

		//задание шансов для ядра - чем больше ботов, тем больше шанс ловить те или иные ядра
        if (botCount < 3)
        {
			//редкие ядра
        }
        else if (botCount < 5)
        {
			//частые ядра
            setEnemyKit(GameLogic.KIT_BODY_TYPE, 3);
            // setEnemyKit accepts 1..7. The Range attributes limit only the Inspector.
            setEnemyKit(GameLogic.KIT_BODY_VIEW, 4);
            setEnemyKit(GameLogic.KIT_SUBSTR, 4);
            setEnemyKit(GameLogic.KIT_CORE, 4);
        }
        else
        {
			//любые ядра
            setEnemyKit(GameLogic.KIT_BODY_TYPE, Random.Range(1, 4));
            setEnemyKit(GameLogic.KIT_BODY_VIEW, Random.Range(1, 4));
            setEnemyKit(GameLogic.KIT_SUBSTR, Random.Range(1, 4));
            setEnemyKit(GameLogic.KIT_CORE, Random.Range(1, 4));
        }

		//задание макс. ХП боту
        setEnemyMaxHealth(GameLogic.LinkOnObj.generateImproveMaxHealth(getEnemyImprove(GameLogic.IMPROVE_HEALTH)));
		//задание самого ХП боту
        setEnemyHealth(getEnemyMaxHealth() / 2 + Random.Range(0, (int)getEnemyMaxHealth() / 2));

		//изменения скина бота
        GameLogic.LinkOnObj.SkinController.changeSkin(gameObject,
            getEnemyKit(GameLogic.KIT_BODY_TYPE),
            getEnemyKit(GameLogic.KIT_BODY_VIEW),
            getEnemyKit(GameLogic.KIT_SUBSTR),
            getEnemyKit(GameLogic.KIT_CORE));

		//задание аниматора
        if(botAnimator == null)
            botAnimator = gameObject.GetComponent<Animator>();

		//размораживание бота
        unFreezeBot();
        prtlSleep.SetActive(false);	//убираем эффект сна у бота

        objExplosion.SetActive(false);	//выключаем эффект взрыва

        // Eating and death handling resume from here.
        isAlive = true;	//ставим статус "жив" боту
    }

    /// <summary>
    /// Monster drops give double health and are deactivated, while regular food is respawned.
    /// Healing is ignored at full health.
    /// </summary>
    private void OnEatFood(GameObject gObject)	//съедание бота 
    {
        if(gObject.tag == "FoodMonster")	//выбор типа съедаемой еды
        {
            gObject.SetActive(false);	//выключаем обьект
            setEnemyHealth(getEnemyHealth() + (All_Variables.varAddHealthForEat * 2), -1);	//задание хп боту
        }
        else
        { 
            GameLogic.LinkOnObj.spawnEat(gObject);	//респавн еды, если еда обычная
            setEnemyHealth(getEnemyHealth() + All_Variables.varAddHealthForEat, -1);	//задание хп боту
        }

        findNearFood();	//поиск ближайшей еды
		// Clearing the lock lets the next frame pick a new course.
		notChangedDir = new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity);	//обнуление направления бота
    }

    void OnPlayerEnterAttackZone()	//попадание в атакующую зону игроко
    {
		//обнуление направления при попадании в атакующую зону
        notChangedDir = new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity);

        if (!chanceAttack)	//если шанса атаки нет
        {
			//то считаем его!
            if (botLevel < GameLogic.LinkOnObj.plController.getPlayerLevel())
            {
                int diff = GameLogic.LinkOnObj.plController.getPlayerLevel() - botLevel;
                int rand = Random.Range(0, 100);

                if (diff <= 1)
                {
                    if (rand > 40) chanceAttack = true;
                }
                else if (diff <= 2)
                {
                    if (rand > 55) chanceAttack = true;
                }
                else if (diff <= 3)
                {
                    if (rand > 70) chanceAttack = true;
                }
                else if (diff <= 4)
                {
                    if (rand > 85) chanceAttack = true;
                }
                else chanceAttack = false;
            }
        }

        // Only one bot chases the player at a time. A bot at or above the player's level always
        // claims the player, and a weaker one needs the chance.
        if (GameLogic.LinkOnObj.plController.botThatPursuit == null)	//если игрока еще никто не преследует
        {
            if (chanceAttack || botLevel >= GameLogic.LinkOnObj.plController.getPlayerLevel())	//проверяем шанс атаки и свой уровень перед тем как отыгрывать бота
                GameLogic.LinkOnObj.plController.botThatPursuit = thisController;	//атакуем
        }
    }

    void OnPlayerExitAttackZone()	//выход из атакующей зоны игрока
    {
        chanceAttack = false;	//обнуляем шанс атаки
        // The pursuer slot is released only by its owner.
        if (GameLogic.LinkOnObj.plController.botThatPursuit == thisController) GameLogic.LinkOnObj.plController.botThatPursuit = null;	//возвращаем игроку возможность быть атакованным другими ботами
    }

    /// <summary>
    /// This uses the same chance table against the other bot's level, but claims no slot.
    /// </summary>
    void OnBotEnterAttackZone(enemyArray enemy)	//атака бота
    {
		//обнуление жесткого направления и вычисление шанса атаки
        notChangedDir = new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity);

        if (!chanceAttack)
        {
            if (botLevel < enemy.enemyController.botLevel)
            {
                int diff = enemy.enemyController.botLevel - botLevel;
                int rand = Random.Range(0, 100);

                if (diff <= 1)
                {
                    if (rand > 40) chanceAttack = true;
                }
                else if (diff <= 2)
                {
                    if (rand > 55) chanceAttack = true;
                }
                else if (diff <= 3)
                {
                    if (rand > 70) chanceAttack = true;
                }
                else if (diff <= 4)
                {
                    if (rand > 85) chanceAttack = true;
                }
                else chanceAttack = false;
            }
        }
    }

    void OnBotExitAttackZone()	//выход из атакующей зоны бота
    {
        chanceAttack = false;	//обнуляем шанс атаки
    }

    /// <summary>
    /// The nearest active food wins first. A monster drop or buff rock then replaces it when closer
    /// than twice the current best, so they count at double weight. For example, food at 4 loses to
    /// a drop at 7 because 7 is less than 8.
    /// </summary>
    public void findNearFood()	//поиск ближайшей еды и других "целей"
    {
        GameObject findObj = null;	//новая ссылка - новая цель
        float dist = Mathf.Infinity;	//новая дистанция

        foreach (GameObject obj in GameLogic.LinkOnObj.objPoolEat)	//поиск среди активной еды
        {
            if (!obj.activeSelf)	//исключая полученную еду
                continue;

            float distTemp = Vector2.Distance(bodyTransform.position, obj.transform.position);	//дистанция до цели
            if (distTemp < dist)	//если меньше
            {
                dist = distTemp;	//то считаем новую дистанцию
                findObj = obj;	//и новую цель
            }
        }

		//прочий поиск еды монстров и баффов - то же самое, что и с обычной едой
        foreach (GameObject objMonEat in GameLogic.LinkOnObj.objPoolMonsterEat)
        {
            if (!objMonEat.activeSelf)
                continue;

            float distTemp = Vector2.Distance(bodyTransform.position, objMonEat.transform.position);
            if (distTemp < dist * 2)
            {
                dist = distTemp;
                findObj = objMonEat;
            }
        }

        for (int i = 0; i < AdditObjController.LinkOnObj.trsPoolBuffRock.Length; i++)
        {
            GameObject objBuff = AdditObjController.LinkOnObj.trsPoolBuffRock[i].gameObject;
            if (!objBuff.activeSelf)
                continue;

            // Rocks and reload times are indexed in parallel. With an empty reload array, rocks
            // are ignored.
            if (GameLogic.LinkOnObj.buffRockReloadTime.Length < 1)
                continue;

            if (GameLogic.LinkOnObj.buffRockReloadTime[i] > 0)
                continue;

            float distTemp = Vector2.Distance(bodyTransform.position, AdditObjController.LinkOnObj.trsPoolBuffRock[i].position);
            if (distTemp < dist * 2)
            {
                dist = distTemp;
                findObj = objBuff;
            }
        }

        foodFind.obj = findObj;
        // With nothing found, the old position snapshot is kept.
        if (foodFind.obj != null)
        {
            foodFind.position = findObj.transform.position;
        }
    }

    /// <summary>
    /// This takes the first live bot in pool order within the level-shrunk attack range, not the
    /// nearest one.
    /// </summary>
    private void findNearEnemy()	//поиск ближайшего бота
    {
        foreach (GameObject obj in GameLogic.LinkOnObj.objPoolEnemy)	//перебираем среди всех ботов
        {
            if (obj == this.gameObject)	//если бот, за которого мы есть не считается
                continue;

            if (!obj.activeSelf)	//если бот мертв
                continue;

            float distTemp = Vector2.Distance(bodyTransform.position, obj.transform.position);	//считаем дистанцию до бота
            if (distTemp <= (All_Variables.enemyDistanceAttack - botLevel * All_Variables.enemyDistanceCoef))	//и если попадаем в дистанцию атаки, то данные заполняются
            {
                enemyFind.enemyObj = obj;
                enemyFind.enemyController = obj.GetComponent<EnemyController>();
                enemyFind.enemyTrs = enemyFind.enemyController.bodyTransform;

                return;
            }
        }
    }

	//проверка - близко ли бот по отношению к игроку
    bool isPlayerNear()
    {
        if (GameLogic.LinkOnObj.getGameStatus() != GameLogic.INTERFACE_GAME) return false;

		//считаем дистанцию
        float dist = Vector2.Distance(bodyTransform.position, GameLogic.LinkOnObj.plController.bodyTransform.position);

        // An equal or weaker bot defers to the current pursuer, while a higher-level bot still
        // sees the player.
        if (GameLogic.LinkOnObj.plController.botThatPursuit != null	//если уже есть бот, который атакует
            && GameLogic.LinkOnObj.plController.botThatPursuit != thisController		//но это не мы
            && botLevel <= GameLogic.LinkOnObj.plController.botThatPursuit.botLevel	//учитываем уровень атакуемого бота нами
            ) return false;		//то выключаем атаку

        // Hysteresis: entering uses isPlayerNearToAttack, while staying uses the longer eat
        // distance shrunk by level.
        if ((!isPlayerInAttackZone && isPlayerNearToAttack(dist)) || (isPlayerInAttackZone && dist <= All_Variables.enemyDistanceEat - botLevel * All_Variables.enemyDistancePursuitCoef))
            return true;

        return false;
    }

	//подсчет дистанции около которых игрок может быть поймай данным ботом
    bool isPlayerNearToAttack(float dist)
    {
        // The shrink is capped at half the attack range. For example, with range 10 and
        // coefficient 1, level 3 gives 7 and level 8 gives 5. From player level 10 the full range
        // applies.
        float distTo = botLevel * All_Variables.enemyDistanceCoef;
        if (distTo > All_Variables.enemyDistanceAttack / 2) distTo = All_Variables.enemyDistanceAttack / 2;

        if (GameLogic.LinkOnObj.plController.plLevel < 10 && dist <= (All_Variables.enemyDistanceAttack - distTo)) return true;
        if (GameLogic.LinkOnObj.plController.plLevel >= 10 && dist <= All_Variables.enemyDistanceAttack) return true;
        return false;
    }

	//проверяем - рядом ли бот по отношению к данному боту
    bool isBotNear()
    {
		//обработка ошибок
        if (enemyFind.enemyObj == null || enemyFind.enemyController == null) return false;
        // The bot chasing the player is never taken as a bot target.
        if (GameLogic.LinkOnObj.plController.botThatPursuit != null && GameLogic.LinkOnObj.plController.botThatPursuit == enemyFind.enemyController) return false;

        float dist = Vector2.Distance(bodyTransform.position, enemyFind.enemyController.bodyTransform.position);
		//если дистанция отвечает правилам, то true
        if ((!isBotInAttackZone && dist <= All_Variables.enemyDistanceAttack - botLevel * All_Variables.enemyDistanceCoef) || (isBotInAttackZone && dist <= All_Variables.enemyDistanceEat)) return true;
        return false;
    }

	//определение - игрок или бот сильнее, просчет уровней
    public int playerOrBotStronger(EnemyController enemy1)
    {
		//ничья, если только ты атакован или у вас одинаковые уровни
        if (chanceAttack || GameLogic.LinkOnObj.plController.plLevel == enemy1.botLevel) return 0;
        if (GameLogic.LinkOnObj.plController.plLevel > enemy1.botLevel) return 1;
        if (GameLogic.LinkOnObj.plController.plLevel < enemy1.botLevel) return 2;

        return -1;
    }

	//определение - кто сильнее - бот или бот, просчет такого же типа
    public int whoBotIsStronger(EnemyController enemy1, EnemyController enemy2)
    {
        // 1 means enemy1 is higher and 2 means enemy2 is higher. This bot's chanceAttack forces 0.
        if (chanceAttack || enemy2.botLevel == enemy1.botLevel) return 0;
        if (enemy2.botLevel < enemy1.botLevel) return 1;
        if (enemy2.botLevel > enemy1.botLevel) return 2;

        return -1;
    }

	//если никто не гонится за ботом
    bool isNoPursuit()
    {
        if (!isBotNear() && !isPlayerNear())
            return true;

        return false;
    }

	//проверка, успеваем ли к близкой еде раньше преследователя
    bool isPursuitNearFood()
    {
        float dist = Vector3.Distance(bodyTransform.position, foodFind.obj.transform.position);
        // direction still holds the previous frame's value here.
        float angleVars = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
        float angleCounth = Mathf.Abs(normalizeAngle(angleVars) - normalizeAngle(bodyTransform.eulerAngles.z));

        float distFood = 0, distPlayer = 0;
        if (isPlayerNear())
        {
            distFood = Vector3.Distance(GameLogic.LinkOnObj.plController.bodyTransform.position, foodFind.obj.transform.position);
            distPlayer = Vector3.Distance(GameLogic.LinkOnObj.plController.bodyTransform.position, bodyTransform.position);
        }
        else if (isBotNear())
        {
            distFood = Vector3.Distance(enemyFind.enemyController.bodyTransform.position, foodFind.obj.transform.position);
            distPlayer = Vector3.Distance(enemyFind.enemyController.bodyTransform.position, bodyTransform.position);
        }

        if (isBotNear() || isPlayerNear())
        {
            if (distFood > dist && dist < 2 && angleCounth < 5 && distFood <= distPlayer)
            {
                return true;
            }
        }

        return false;
    }

	//если один бот за игроком гонится, то просчет - кто из них будет выигрывать
    bool isPursuitPlayerProfit()
    {
        if (isPlayerNear())
        {
            // The player takes priority over a nearby bot only when this bot is not weaker than
            // the player and the other bot outranks the player.
            if (!isBotNear() || (isBotNear() && (playerOrBotStronger(thisController) == 0 || playerOrBotStronger(thisController) == 2) && playerOrBotStronger(enemyFind.enemyController) == 2))
                return true;
        }

        return false;
    }

	//обработка углов поворота
    float normalizeAngle(float angle)
    {
        // Adds 360 once, which is enough for inputs from -360 upward.
        return angle < 0f ? angle + 360f : angle;
    }

	//если задано жесткое направление - само направление больше не меняется
    bool isNotChangeDirection()
    {
        // All three components are always set together, so any one of them being finite means
        // locked.
        if (notChangedDir.x != Mathf.Infinity && notChangedDir.y != Mathf.Infinity && notChangedDir.z != Mathf.Infinity)
            return true;

        return false;
    }

	//сброс жесткого направления
    public void removeNotChangeDir()
    {
        notChangedDir = new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity);
    }

    public void freezeBot()	//заморозка бота
    {
        rBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
    }

    public void unFreezeBot()	//расморозка бота, чтобы обратно был доступен его контроллер
    {
        // Rotation stays frozen so contacts cannot spin the rigidbody, and turning goes through
        // bodyTransform.
        rBody.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

	//заспавнить бота
    public void spawnBot()
    {
		//ресетим эффект взрыва
        botAnimator.ResetTrigger("explosion");

		//включаем префаб обратно
        GameLogic.LinkOnObj.spawnEnemy(this.gameObject, 0);
    }

	//скрытие бота
    public void hideBody()
    {
        bodyTransform.gameObject.SetActive(false);
    }

	//получить макс. ХП бота
    public float getEnemyMaxHealth()
    {
        return enemyMaxHealth;
    }

	//задать макс. ХП бота
    public void setEnemyMaxHealth(float newMaxHp)
    {
        enemyMaxHealth = newMaxHp;
    }

	//получить ХП бота
    public float getEnemyHealth()
    {
        return enemyHealth;
    }

	//задать ХП бота
    public void setEnemyHealth(float newHealth, int whoDamage = -1)
    {
        //если ХП полное, то запрет лечения, а только урон
        if (newHealth > getEnemyHealth() && getEnemyHealth() >= getEnemyMaxHealth()) return;
        if (getEnemyHealth() <= 0 && newHealth <= 0) return;

		//если ХП меньше макс.ХП то ставим его, иначе ставим макс. ХП
        if (newHealth < getEnemyMaxHealth())
            enemyHealth = newHealth;
        else
            enemyHealth = getEnemyMaxHealth();

		//обновляем полоску ХП
        GameLogic.LinkOnObj.InterfController.updateHealthBar(this);

		//если ХП ниже 0, то погибели!
        if (enemyHealth <= 0 && isAlive)
        {
            onEnemyDeath(gameObject, whoDamage);

			//если нас убил игрок, обработка уровня
            if(whoDamage == 1 && botLevel > 0 && GameLogic.LinkOnObj.plController.addPlayerExp(expForKillBot(botLevel)))
            {
                GameLogic.LinkOnObj.plController.visualAddSpecMoney(true);
            }
        }
    }

	//получаем уровень бота
    public int getEnemyLevel()
    {
        return botLevel;
    }

	//расчет опыта за убийство бота относительно его уровня
    int expForKillBot(int botLevel)
    {
        // With integer math, bot 3 and player 5 give 2*3*8/10 = 4, and bot 6 and player 4 give 14.
        // A gap of 5 or more gives just botLevel, and smaller gaps always stay positive.
        int exp = 1;
        int nowLvl = GameLogic.LinkOnObj.plController.getPlayerLevel();

        if (nowLvl - botLevel >= 5)
            exp = botLevel;
        else
            exp = 2 * botLevel * (10 + (botLevel - nowLvl)) / 10;

        return exp;
    }

	//получить улучшения бота
    public int getEnemyImprove(int imType)
    {
        if (imType == GameLogic.IMPROVE_DAMAGE)
        {
            return enemyImprDamage;
        }
        else if (imType == GameLogic.IMPROVE_HEALTH)
        {
            return enemyImprHealth;
        }
        else if (imType == GameLogic.IMPROVE_SPEED)
        {
            return enemyImprSpeed;
        }
        // -1 for an unknown type.
        return -1;
    }

	//установить улучшения боту
    public void setEnemyImprove(int imType, int imLvl)
    {
        // Negative levels are ignored. There is no upper limit here, since the Range attributes
        // apply only in the Inspector.
        if (imLvl < 0) return;

        if (imType == GameLogic.IMPROVE_DAMAGE)
        {
            enemyImprDamage = imLvl;
        }
        else if (imType == GameLogic.IMPROVE_HEALTH)
        {
            enemyImprHealth = imLvl;
        }
        else if (imType == GameLogic.IMPROVE_SPEED)
        {
            enemyImprSpeed = imLvl;
        }
    }

	//получить тип ядра
    public int getEnemyKit(int kitType)
    {
        if (kitType == GameLogic.KIT_BODY_TYPE)
        {
            return enemyKitBodyType;
        }
        else if (kitType == GameLogic.KIT_BODY_VIEW)
        {
            return enemyKitView;
        }
        else if (kitType == GameLogic.KIT_SUBSTR)
        {
            return enemyKitSubstr;
        }
        else if (kitType == GameLogic.KIT_CORE)
        {
            return enemyKitCore;
        }
        return -1;
    }

	//установить тип ядра
    public void setEnemyKit(int kitType, int kitLvl)
    {
        // Values outside 1..7 and unknown kit types are silently ignored.
        if (kitLvl < 1 || kitLvl > 7) return;

        if (kitType == GameLogic.KIT_BODY_TYPE)
        {
            enemyKitBodyType = kitLvl;
        }
        else if (kitType == GameLogic.KIT_BODY_VIEW)
        {
            enemyKitView = kitLvl;
        }
        else if (kitType == GameLogic.KIT_SUBSTR)
        {
            enemyKitSubstr = kitLvl;
        }
        else if (kitType == GameLogic.KIT_CORE)
        {
            enemyKitCore = kitLvl;
        }
    }

	//структура - для ищи еды
	public struct foodArray
	{
		public GameObject obj;
		/// <summary>
		/// This is a snapshot of the position when the target was chosen, used to notice that the
		/// target has moved.
		/// </summary>
		public Vector3 position;
	}
}
