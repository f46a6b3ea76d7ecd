/*
 * Builds and holds everything the app's pages bind to: a fixed list of greeting poems, the subset
 * of those poems for the mother group, a list of gallery rows that each hold two picture paths,
 * and the history of sent greetings read back from application settings. The constructor only
 * creates the four empty collections. LoadData fills all of them in one pass and sets IsDataLoaded
 * as its last step, so bound views show empty lists until it has run. PropertyChanged covers
 * properties of the view model itself, while each ObservableCollection raises its own change
 * events as LoadData appends, so bound lists update item by item.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.IsolatedStorage;

namespace Поздравления
{
	public class MainViewModel : INotifyPropertyChanged
	{
		public MainViewModel()
		{
			// The collections are created once here and their setters are private, so a view bound
			// to them keeps the same instances for the object's lifetime; every later change is an
			// append made by LoadData.
			this.Items = new ObservableCollection<ItemViewModel>();
			this.ItemsNew = new ObservableCollection<ItemViewModel>();
            this.ItemsImage = new ObservableCollection<ItemViewImage>();
            this.ItemsHistory = new ObservableCollection<ItemViewHistory>();
		}

		/// <summary>
		/// Every greeting poem, in insertion order. LineOne is the recipient label used for
		/// grouping, and LineTwo is the poem text with its lines separated by newline characters,
		/// and stanzas by a blank line.
		/// </summary>
		public ObservableCollection<ItemViewModel> Items { get; private set; }
		/// <summary>
		/// The poems whose LineOne is exactly "Для мамы", selected from Items at the end of
		/// LoadData.
		/// </summary>
		public ObservableCollection<ItemViewModel> ItemsNew { get; private set; }
        /// <summary>
        /// Gallery rows, each carrying two picture paths in iPath0 and iPath1.
        /// </summary>
        public ObservableCollection<ItemViewImage> ItemsImage { get; private set; }
        /// <summary>
        /// Previously sent greetings rebuilt from application settings, one entry for each index
        /// whose img, text and number keys are all present.
        /// </summary>
        public ObservableCollection<ItemViewHistory> ItemsHistory { get; private set; }


		private string _sampleProperty = "Пример значения свойства среды выполнения";
		/// <summary>
		/// Пример свойства ViewModel; это свойство используется в представлении для отображения его значения с помощью привязки
		/// </summary>
		public string SampleProperty
		{
			get
			{
				return _sampleProperty;
			}
			set
			{
				// Assigning a value equal to the current one raises no notification, so bindings
				// are not refreshed for nothing.
				if (value != _sampleProperty)
				{
					_sampleProperty = value;
					NotifyPropertyChanged("SampleProperty");
				}
			}
		}

		/// <summary>
		/// Указывает, были ли загружены данные для MainViewModel.
		/// </summary>
		public bool IsDataLoaded
		{
			// Only LoadData sets this, to true, as its last step; nothing in this class resets it
			// to false, and changing it raises no PropertyChanged.
			get;
			private set;
		}

		/// <summary>
		/// Appends the fixed poems in the order they are listed: ten for mother, six for
		/// grandmother, five for wife, seven for girlfriend, six for sister and eleven for any
		/// occasion, 45 in all. The call order is the display order, and labels within a group must
		/// stay identical character for character, because LoadData selects the mother group by
		/// exact string comparison.
		/// </summary>
		private void loadPozd() {
            // Mother group, positions 0 to 9 of Items.
            this.Items.Add(new ItemViewModel() { LineOne = "Для мамы", LineTwo = "Мама!\nС праздником весенним\nЯ сердечно поздравляю!\nДолгих лет, любви, веселья\nОт души тебе желаю!\nПусть растают все напасти\nИ развеются невзгоды.\nЯ желаю только счастья -\nПусть тебя не старят годы.\nЧтоб не покидали силы,\nЧтоб дела велись успешно,\nБудь всегда такой красивой,\nУлыбающейся, нежной!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для мамы", LineTwo = "Дорогая наша мама! \nПоздравляем с женским днем! \nДля тебя, для милой самой, \nЭтот тост произнесем. \nДля тебя всегда мы дети, \nКак живем - тебе видней, \nЧто едим и во что одеты - \nДля тебя всего важней. \nМама, ты для нас - святая, \nТы на свете лучше всех, \nДо ста лет живи, родная, \nВ нас - твой жизненный успех. \nКрепкого тебе здоровья, \nТы - наш женский идеал, \nС восхищеньем и с любовью \nПоднимаем мы бокал! " });
            this.Items.Add(new ItemViewModel() { LineOne = "Для мамы", LineTwo = "Как выразить заветное словами\nЛюбимой, самой лучшей - моей маме\nЯ к ней прижмусь и крепко обниму -\nОна поймет, как я ее люблю..." });
            this.Items.Add(new ItemViewModel() { LineOne = "Для мамы", LineTwo = "Столько песен и стихов\nПосвятили мамам!\nМне чужих не надо слов\nДля любимой самой.\nЯ для мамочки своей\nИх искать не стану:\nВсе они - в душе моей,\nТак люблю я маму.\nЕй не только в Женский день\nДорого вниманье -\nНо и каждый Божий день\nНужно пониманье\nЛегкой хвори и тревог,\nСтрасти к сериалам.\nСлушать я ее готов,\nЧтоб ни рассказала!\nНету женщины святей,\nЧем родная мама.\nЧтобы старость скрасить ей,\nИ луну достану." });
            this.Items.Add(new ItemViewModel() { LineOne = "Для мамы", LineTwo = "Мама милая, я поздравляю\nС этим праздником женским, весенним.\nЗдоровья и счастья тебе я желаю,\nА душе твоей птиц песнопений!\nОставайся такой же красивой\nЕще долгие, долгие годы.\nПусть, как тучи, проносятся мимо\nВсе печали твои и невзгоды!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для мамы", LineTwo = "Мамочка милая, мама родная!\nМного есть женщин, а мама одна.\nВ день этот светлый я счастья желаю,\nПусть будет вечно на сердце весна!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для мамы", LineTwo = "В женский день Восьмого Марта\nМаме улыбаемся.\nИ поздравить лучше всех\nОчень постараемся.\nБудь всегда такой красивой,\nМилой, жизнерадостной,\nОбаятельной, счастливой.\nПоздравляем с праздником!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для мамы", LineTwo = "В женский день, для тебя моя мама\nЯ красивый букет несу,\nВсе, что лучшее есть на свете,\nДля тебя у небес попрошу.\nВ этот праздник прими поздравления:\nПусть все будет – как хочешь ты,\nСчастье, радость, любовь и везение,\nИсполнение заветной мечты!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для мамы", LineTwo = "Дорогая наша мама,\nПоздравляем с женским днем!\nДля тебя, для милой самой,\nЭтот стих произнесем:\nМама, ты для нас – святая,\nТы на свете лучше всех,\nДвести лет живи, родная,\nВ нас – твой жизненный успех." });
            this.Items.Add(new ItemViewModel() { LineOne = "Для мамы", LineTwo = "Мамочка, моя родная\nВ женский день тебе желаю:\nБудь веселой и счастливой,\nИ красивой как сейчас.\nПусть сопутствует удача\nКаждый день и каждый час!" });
            // Grandmother group, positions 10 to 15.
            this.Items.Add(new ItemViewModel() { LineOne = "Для бабушки", LineTwo = "Бабушку любимую мою\nЯ поздравить с Женским днем хочу.\nКак она и я с самого утра\nРаньше всех примуся за дела.\nВ доме приберусь и подмету,\nБабушкин рецептик я найду\nИ пирог ей в праздник подарю -\nУдивлю я бабушку свою.\nНо всех раньше бабушка сама\nПоднялась и дом весь убрала.\nЗамесила тесто, испекла.\nЛишь учуяв запах пирога,\nЯ проснулась. Бабушка моя\nВстретила с улыбкою меня:\n'Внученька, как долго ты спала!\nПоздравляю с праздником тебя'." });
            this.Items.Add(new ItemViewModel() { LineOne = "Для бабушки", LineTwo = "Бабушку любимую мою\nЯ поздравить с Женским днем хочу\nКак она, я с самого утра\nРаньше всех примуся за дела.\nВ доме приберусь и подмету,\nБабушкин рецептик я найду\nИ пирог ей в праздник подарю -\nУдивлю я бабушку свою.\nРада будет бабушка моя:\n'Вот какой внук вырос у меня!'\nЯ ее покрепче обниму:\n'Для тебя не то еще смогу'." });
            this.Items.Add(new ItemViewModel() { LineOne = "Для бабушки", LineTwo = "Душевная забота,\nУмелая рука.\nИ спорится работа\nУ бабушки всегда.\nПирог - так самый вкусный,\nАж слюнки потекут,\nОсобенно с капустой,\nЯ так его люблю.\nИ штопает, и вяжет,\nСестренке младшей шьет.\nОна починит даже\nИ кран, что течь дает.\nЛюблю свою бабулю!\nИ в Женский день ее\nПоздравлю, расцелую\nДве щечки горячо." });
            this.Items.Add(new ItemViewModel() { LineOne = "Для бабушки", LineTwo = "Бабушке любимой добрых, тихих строк\nМы не пожалеем, сложим в поздравок.\nВ день 8 марта пожелаем ей\nДолгих лет счастливых, творческих затей,\nОставаться милой, светлой, молодой,\nКаждый праздник отмечать с душой!\nБыть всегда здоровой, редко унывать\nИ внучков любимых в гости чаще звать!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для бабушки", LineTwo = "Бабушку сегодня на кухню мы не пустим,\nПускай к Восьмому марта готовится бабуся!\nА мы же собираемся бабусю поздравлять,\nИ будем сами с тестом на кухне колдовать!\nПреподнесем бабусе сегодня поздравок,\nНемножко подгоревший, но — праздничный пирог!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для бабушки", LineTwo = "В Международный женский день\nСпешим слагать свой поздравок\nБабуле нашей. Как сирень\nЦветёт, так тоже в сей денёк\nЖелаем бабушке цвести\nИ радостью благоухать,\nИ радость в этот мир нести,\nЭнергией всех заряжать!\nПусть будет вечно молодой,\nКрасивой, милой, дорогой!" });
            // Wife group, positions 16 to 20.
            this.Items.Add(new ItemViewModel() { LineOne = "Для жены", LineTwo = "Моей нежной, любимой и ждущей,\nЧьим теплом я всегда окружен,\nИ рукам ее не устающим\nПоздравленья и низкий поклон! " });
            this.Items.Add(new ItemViewModel() { LineOne = "Для жены", LineTwo = "Женушка! Женуленька моя!\nС праздником тебя я поздравляю!\nМилая! От всей души желаю:\nВидеть, слышать, чувствовать тебя,\nКаждый день и каждое мгновенье.\nМожет быть - все это откровенное,\nНо без этого - я просто не могу,\nПотому что я тебя люблю!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для жены", LineTwo = "Твои любимые цветы\nСогрею я своим дыханьем\nВ день Женского Очарованья.\nОни прекрасны, как и ты!\nИ пусть исполнятся мечты,\nИ сбудутся Весны желанья,\nИ сердцу милые черты\nПленяют также обаяньем!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для жены", LineTwo = "Свет - женщина, невеста и жена,\nНа ней добра и вечности печать,\nОна любить умеет и прощать,\nИ потому хранит природа в ней\nКак тайну тайн, извечной жизни завязь.\nИ сам ты вдруг становишься светлей\nЕе земных волшебных рук касаясь." });
            this.Items.Add(new ItemViewModel() { LineOne = "Для жены", LineTwo = "Жена, я поздравлять готов!\nЯ накупил тебе цветов\nИ воз подарков я принес,\nКак настоящий Дед Мороз.\nНу поцелуй скорей меня -\nИ я растаю от тебя.\nМне повезло сильнее всех:\nМоей жене не нужен мех,\nНи бриллианты, ни шелка -\nСпокойна к ним моя жена.\nНе манит блеск колец, цепей,\nА для нее всего ценней\nКрасивые цветы и я -\nТак принимай, любимая!\n8 марта - Женский день.\nМне женщин поздравлять не лень.\nВсегда любил их и люблю.\nНо больше всех свою жену.\nОна красива и умна,\nИ с чувством юмора дружна,\nИ потому - моя жена!\nХотя люблю всех женщин я.\nНо в Женский день ее одну\nПоздравлю я по всей программе.\nВсем я улыбки подарю,\nЖену осыплю же цветами.\nМоим подаркам нет числа,\nКак нет предела восхищенью:\nРаз лучше всех моя жена -\nДостойна лучших поздравлений!" });
            // Girlfriend group, positions 21 to 27; the escaped quotes in one poem keep the inner
            // quotation marks as part of the text.
            this.Items.Add(new ItemViewModel() { LineOne = "Для девушки", LineTwo = "Я сегодня тебе подарю цветы,\nИ нельзя не писать стихи,\nПусть не совсем получается.\nЯ твердо знаю: если рядом ты,\nЖизнь не кончается!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для девушки", LineTwo = "Ты и жизнь предельно схожи.\nИ замечаю я: день ото дня\nТы всё необходимей, всё дороже.\nЛюбви для всех - подозреваю я,\nГотовой нет. Её слагают сами.\nВот ты какая, умница моя!\nЕсть женщины, что на тебя похожи.\nМилы, любезны, словом, хороши.\nДа, это так, но всё ж всего дороже\nПрекрасный свет твоей святой души.\nО, как она, твоя душа, красива!\nТы как звезда была в моей судьбе.\nХочу сказать за всё тебе \"спасибо\"\nИ до земли поклон отдать тебе!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для девушки", LineTwo = "Очень трудно встретить в жизни счастье,\nИ любить не каждому дано.\nЯ в плену любовной сильной страсти\nОказался, значит суждено!\nЧерными глазами, дорогая,\nТы меня сразила наповал.\nИ тебя сегодня поздравляя,\nЯ бы только счастья пожелал!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для девушки", LineTwo = "День этот в марте признан женским днем.\nОтбросим всю политику мы в нем.\nОставим образ Женщины. Важна\nДля нас в ней только женская душа.\nВ тебе, любовь, все качества ценю.\nТвой облик мил. Тебя боготворю.\nИ всем в тебе доволен, восхищен\nИ ласкою твоею опьянен.\nПозволь поздравить с Женским днем тебя,\nЛюбовь моя, хотя и не жена." });
            this.Items.Add(new ItemViewModel() { LineOne = "Для девушки", LineTwo = "Мой ясный свет!\nТы мила мне - спору нет;\nВесела и говорлива\nИ разумна ты на диво!!!\nПринимая поздравление,\nБудь в отличном настроении.\nОставайся молодой, энергичной, боевой,\nБудь здоровой сотни лет,\nИ живи, не зная бед!!!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для девушки", LineTwo = "Весна творит в природе чудеса -\nОна зажгла любовь в твоих глазах.\nВесенний ветер в сердце заглянул\nИ доброте навстречу распахнул?\nТы - как весна, светла и хороша.\nВсе совершенство - тело и душа!\nТы мне дала сиянье дня и свет в ночи.\nПозволь тебе любовь мою вручить! " });
            this.Items.Add(new ItemViewModel() { LineOne = "Для девушки", LineTwo = "Мечтал я выразить не раз\nВсе то, что значишь для меня ты,\nИскал неповторимых фраз,\nИскал слова, что так богаты,\nНо чувствам не подвластна речь,\nИ принял я как неизбежность,\nЧто не смогу в слова облечь\nНеиссякаемую нежность." });
            // Sister group, positions 28 to 33; a double newline inside a poem leaves a blank line
            // between stanzas.
            this.Items.Add(new ItemViewModel() { LineOne = "Для сестры", LineTwo = "Я скажу сестре своей:\nВыходи встречать скорей,\nБрат пришел тебя поздравить,\nИ подарочек доставить!\n\nТы, сестричка, как цветочек,\nСловно легкий ветерочек,\nЯ люблю тебя, сестричка,\nМоя птичка-невеличка!\n\nИ желаю быть счастливой,\nПолюбить и быть любимой,\nНаливай-ка кофеек,\nПолучай мой поздравок!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для сестры", LineTwo = "Теплый мартовский денек\nСестренке напишу я поздравок.\nТебе желаю счастья и добра\nИ радость в жизни чтоб была." });
            this.Items.Add(new ItemViewModel() { LineOne = "Для сестры", LineTwo = "Сестрёнке в этот день весенний\nСпешу отправить поздравок.\nПусть будет масса впечатлений,\nПусть, словно чистый ручеёк,\nСтруятся молодые годы!\nЗдоровья, прочих разных благ!\nВесна приносит всем свободу,\nИ радует любой пустяк\nНас в славный день 8 Марта!\nПусть сильной будет, словно Спарта,\nТвоя крылатая душа!\nА всегда — бодра, свежа!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для сестры", LineTwo = "Этот день особый, необыкновенный,\nВосьмое марта — праздник весенний.\nМартовский день дарит солнца поток,\nЛюбимой сестре напишу поздравок.\n\nОткрытку мою поскорее прочти,\nИсполнятся пусть пожеланья мои:\nВсегда будь красивою и молодою,\nИ хорошей с каждой новой весною!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для сестры", LineTwo = "Сестрёнке в праздник женский\nГотовлю поздравок,\nА также — сладкий, венский\nПитательный пирог!\nТебе, моя сестрёнка,\nХочу я пожелать\nОстаться тонкой, звонкой,\nЧтоб всех вокруг пленять,\nЧтоб все большие планы\nОсуществила ты,\nБудь милой и желанной,\nКак первые цветы!" });
            this.Items.Add(new ItemViewModel() { LineOne = "Для сестры", LineTwo = "Милая сестричка, Девушка-загадка,\nВ день восьмого марта будет все-все гладко.\nМного-много счастья, тебе готовит жизнь.\nГлавное — не сдаться, главное — держись.\nПоздравок прими мой, нежный и простой.\nМного лет здоровья для тебя, родной.\nМного лет удачи и еще любви.\nЧтобы мало фальши, и не было вражды." });
            // Any-occasion group, positions 34 to 44, the last poems added.
            this.Items.Add(new ItemViewModel() { LineOne = "На все случаи", LineTwo = "Я сердечно проздравляю\nВас, что сердцу всех милей.\nВам здоровья я желаю,\nВерных, искренних друзей.\nВ этот милый день весенний\nПожелаю также Вам\nТолько радости, веселья -\nДля души они бальзам.\nБудьте счастливы, любимы!\nПусть всегда играет кровь!\nВ жизни так необходимы\nСердцу нежность и любовь!" });
            this.Items.Add(new ItemViewModel() { LineOne = "На все случаи", LineTwo = "Пусть сгинут бури и ненастья,\nУйдут пускай навеки в тень.\nМы Вам желаем только счастья\nВ Ваш самый добрый, светлый день! " });
            this.Items.Add(new ItemViewModel() { LineOne = "На все случаи", LineTwo = "Милые женщины! Мы вам желаем:\nБудьте счастливы в апреле и в мае,\nНынче и завтра, и тысячи лет!\nНынче на женщинах держится свет." });
            this.Items.Add(new ItemViewModel() { LineOne = "На все случаи", LineTwo = "Славим вас, душой красивых, \nДобрых сердцем, неспесивых, \nНе сердитых и не гордых, \nШебутных и непокорных, \nНежных, преданных, усталых, \nОзабоченных, счастливых, \nЧаще милых, реже вздорных, \nНаших женщин чудотворных! " });
            this.Items.Add(new ItemViewModel() { LineOne = "На все случаи", LineTwo = "Пришел прекрасный день весны,\nТот день, когда становиться теплей,\nКогда все женщины прелестны\nИ все конечно красивей.\nИ пусть желанья непременно\nИсполняться все до конца,\nВедь милых праздников как этот\nБывают в жизни не всегда.\nПусть море радости и счастья\nВас не покинет не на миг\nИ меньше будет дней ненастных,\nА больше радостной любви. " });
            this.Items.Add(new ItemViewModel() { LineOne = "На все случаи", LineTwo = "С прекрасным праздником весны\nТебя я поздравляю!\nЖелаю неба глубины.\nИ счастья без края.\nЖелаю нежности в любви,\nВ весне - цветов цветенье.\nПусть будут ясными все дни,\nА жизнь без сожаленья. " });
            this.Items.Add(new ItemViewModel() { LineOne = "На все случаи", LineTwo = "Женщины!\nБез вас ни хлеба нет, ни вина,\nБез вас ни отдыха нет, ни сна,\nБез вас любая еда пресна,\nИ речи родимой нет,\nНет ни сказочника, ни пастуха,\nБез Вас заплачешь от пустяка,\nИ солнечный блекнет свет.\nЖенщина? \nМужеству твоему\nСама Земля дивилась подчас,\nМы честные лишь потому,\nЧто ты воспитала нас." });
            this.Items.Add(new ItemViewModel() { LineOne = "На все случаи", LineTwo = "В этот день 8 Марта\nМы желаем Вам добра,\nИ цветов охапку,\nИ весеннего тепла.\nМного радости, здоровья,\nБыть красивою всегда,\nЧтоб счастливая улыбка\nНе сходила с лица! " });
            this.Items.Add(new ItemViewModel() { LineOne = "На все случаи", LineTwo = "В этот день 8 Марта\nМы желаем Вам добра,\nМного радости и счастья,\nБыть красивою всегда, \nЖизнь прожить без огорчений, \nНе познать обид, утрат, \nПусть отличное здоровье \nБудет лучшей из наград! " });
            this.Items.Add(new ItemViewModel() { LineOne = "На все случаи", LineTwo = "Пусть этот день счастливым будет,\nИ все сбываются мечты.\nПусть солнце светит Вам повсюду,\nИ улыбаются цветы. " });
            this.Items.Add(new ItemViewModel() { LineOne = "На все случаи", LineTwo = "От души вам желаем,\nЧтобы солнце играло,\nЧтобы пели вам птицы\nО любви серенады,\nА что мало хвалили,\nОбижаться не надо.\nВам желаем успехов\nИ в любви, и на службе,\nЧтоб вы в семьях хранили\nУваженье и дружбу.\nКрасоты и здоровья\nВам на долгие годы.\nПусть прибудет вам радость,\nИ минуют невзгоды. " });
		}

		/// <summary>
		/// Создает и добавляет несколько элементов ItemViewModel в коллекцию Items.
		/// </summary>
		public void LoadData()
		{
            // Poems must be loaded first because the final loop in this method reads Items; if
            // this call moved after that loop, ItemsNew would stay empty.
            loadPozd();

            // Builds 20 gallery rows from pictures numbered 0 to 39, pairing each even number with
            // the next: i = 0 gives 0.jpg and 1.jpg, i = 2 gives 2.jpg and 3.jpg, and i = 38 gives
            // 38.jpg and 39.jpg. The paths use the Silverlight "/Assembly;component/folder/file"
            // form, so each picture must be built into the assembly as a resource under the Img
            // folder with exactly that number as its name.
            for(int i = 0; i < 40; i+=2) {
                if (i+1 < 40) {
                    // The number for iPath0 is joined into the string directly, while iPath1 uses
                    // ToString on the sum; both produce the same plain decimal digits, such as 7
                    // for i + 1 when i is 6.
                    this.ItemsImage.Add(new ItemViewImage() { iPath0 = "/Поздравления;component/Img/" + i + ".jpg", iPath1 = "/Поздравления;component/Img/" + (i+1).ToString() + ".jpg" });
                } else {
                    this.ItemsImage.Add(new ItemViewImage() { iPath0 = "/Поздравления;component/Img/" + i + ".jpg"});
                }
            }

            // The number of history indexes to try comes from the total count of stored settings
            // halved, with integer division: 6 stored settings give count2 = 3, so indexes 0, 1
            // and 2 are probed, and 7 settings also give 3. Every setting in ApplicationSettings
            // adds to this count, not only history keys.
            int count2 = IsolatedStorageSettings.ApplicationSettings.Count / 2;
            for (int i = 0; i < count2; i++)
            {
                // Each sent greeting is stored under three keys that share one index, for example
                // img0, text0 and number0 for the first entry.
                String img = "img" + i.ToString();
                String text = "text" + i.ToString();
                String number = "number" + i.ToString();
                // An index is used only when all three keys exist; an index with any key missing
                // is skipped without ending the loop, so later indexes are still read and the
                // history can hold fewer entries than count2.
                if (IsolatedStorageSettings.ApplicationSettings.Contains(img) && IsolatedStorageSettings.ApplicationSettings.Contains(text) && IsolatedStorageSettings.ApplicationSettings.Contains(number))
                {
                    // Each stored value is converted with ToString, so the history entry holds the
                    // string form of whatever type was saved under that key; entries keep
                    // ascending index order.
                    this.ItemsHistory.Add(new ItemViewHistory() { img = IsolatedStorageSettings.ApplicationSettings[img].ToString(), txt = IsolatedStorageSettings.ApplicationSettings[text].ToString(), number = IsolatedStorageSettings.ApplicationSettings[number].ToString() });
                }
            }

            // Adds to ItemsNew every poem whose LineOne equals "Для мамы" exactly, keeping their
            // order from Items; with the list above, that selects the ten poems at positions 0 to
            // 9. Any poem whose label differs by even one character is left out.
            for (int i = 0; i < this.Items.Count; i++ )
            {
                if (this.Items[i].LineOne == "Для мамы")
                {
                    this.ItemsNew.Add(this.Items[i]);
                }
          
            }
			// Set only after all four collections are filled. LoadData itself never reads this
			// flag, so calling it a second time appends all 45 poems, 20 gallery rows and the
			// history again; the flag is what lets a caller tell that loading has already
			// happened.
			this.IsDataLoaded = true;
		}

		/// <summary>
		/// Within this class it is raised only by the SampleProperty setter; the collection
		/// properties and IsDataLoaded have private setters that announce nothing, so list bindings
		/// rely on the collections' own change events.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The event is first copied to a local so that a handler removed between the null check
		/// and the call cannot leave a null delegate to invoke; with no subscribers the method does
		/// nothing.
		/// </summary>
		private void NotifyPropertyChanged(String propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (null != handler)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
