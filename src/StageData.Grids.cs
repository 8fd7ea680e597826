//===============================
//   The layer grids of the stages
//===============================
// The levels' contents are not part of this code: every grid here is blank (all 0), of the board's
// size, 9 rows by 7 columns.
public partial class StageData {
	/// <summary>
	/// ROWS sizes the first index of every grid and COLUMS the second, so a cell is [row, column].
	/// StageManager.HasCode checks x against GetLength(0) (0 to 8) and y against GetLength(1) (0 to
	/// 6) and answers false outside them, so changing these two constants resizes every grid at
	/// once.
	/// </summary>
	private const int ROWS = 9;
	private const int COLUMS = 7;

	/// <summary>
	/// The one static reference to a StageData; StageManager reaches the grids through
	/// StageData.GetInstance().
	/// </summary>
	private static StageData _instance;

	/// <summary>
	/// The loaded stage's eight layers. A layer that is still null reads as empty through
	/// StageManager.HasCode, so no cell reports a wall, border or chain before the layer is
	/// assigned.
	/// </summary>
	private int[,] _dataArrow;
	private int[,] _dataBorder;
	private int[,] _dataVolution;
	private int[,] _dataColor;
	private int[,] _dataSand;
	private int[,] _dataMud;
	private int[,] _dataPao;
	private int[,] _dataChain;

	/// <summary>
	/// Loads the eight layers of a stage: the defaults, with the layers that stage defines.
	/// </summary>
	public void LoadStage(int stage)
	{
		// The stage number is passed on unchanged. StageManager.LoadStage calls this first and
		// only then sets the moves and mode and clears the pending lose check, so those are set
		// after the layers.
		GetStageFrameDataArray(stage);
	}

	/// <summary>
	/// Each property returns the array itself, not a copy, so a caller that writes into DataBorder
	/// or DataChain changes what every later reader of the loaded stage sees.
	/// </summary>
	public int[,] DataArrow { get { return _dataArrow; } }
	/// <summary>
	/// DataBorder holds StageManager's bit codes, several per cell. A value of 66 is 64 plus 2, so
	/// BackgroundFrameBorderBottom1 and BackgroundFrameBorderRight1 are true for that cell, while
	/// BackgroundBlockWall, which tests bit 1, is false.
	/// </summary>
	public int[,] DataBorder { get { return _dataBorder; } }
	public int[,] DataVolution { get { return _dataVolution; } }
	public int[,] DataColor { get { return _dataColor; } }
	public int[,] DataSand { get { return _dataSand; } }
	public int[,] DataMud { get { return _dataMud; } }
	public int[,] DataPao { get { return _dataPao; } }
	/// <summary>
	/// StageManager.BackgroundBlockChain tests the chain layer against the mask ~0, so any nonzero
	/// value, 1 or -1 alike, counts as a chain and only 0 means none.
	/// </summary>
	public int[,] DataChain { get { return _dataChain; } }

	/// <summary>
	/// Each initializer allocates its own 9 by 7 array, and C# fills a new int array with zeros. So
	/// every grid starts blank, with no wall, border or chain, and no two fields share storage.
	/// </summary>
	private int[,] stageDefaultArrowData = new int[ROWS, COLUMS];
	private int[,] stageDefaultBorderData = new int[ROWS, COLUMS];
	private int[,] stageDefaultVolutionData = new int[ROWS, COLUMS];
	private int[,] stageDefaultColorMuskData = new int[ROWS, COLUMS];
	private int[,] stageDefaultSandData = new int[ROWS, COLUMS];
	private int[,] stageDefaultMudData = new int[ROWS, COLUMS];
	private int[,] stageDefaultPaoData = new int[ROWS, COLUMS];
	private int[,] stageDefaultChainData = new int[ROWS, COLUMS];

	/// <summary>
	/// These are the grids named by stage number and layer, with several for some stages: 78 has
	/// ColorMusk and Border, and 212 has Sand, Border and Volution. All of them are allocated with
	/// each StageData, 63 ints apiece, whether or not their stage is ever loaded. The list runs in
	/// rising stage order with a stage's grids side by side.
	/// </summary>
	private int[,] stage74ColorMuskData = new int[ROWS, COLUMS];
	private int[,] stage76BorderData = new int[ROWS, COLUMS];
	private int[,] stage77BorderData = new int[ROWS, COLUMS];
	private int[,] stage78ColorMuskData = new int[ROWS, COLUMS];
	private int[,] stage78BorderData = new int[ROWS, COLUMS];
	private int[,] stage80BorderData = new int[ROWS, COLUMS];
	private int[,] stage93BorderData = new int[ROWS, COLUMS];
	private int[,] stage109BorderData = new int[ROWS, COLUMS];
	private int[,] stage112BorderData = new int[ROWS, COLUMS];
	private int[,] stage115ColorMuskData = new int[ROWS, COLUMS];
	private int[,] stage120BorderData = new int[ROWS, COLUMS];
	private int[,] stage122BorderData = new int[ROWS, COLUMS];
	private int[,] stage123ColorMuskData = new int[ROWS, COLUMS];
	private int[,] stage130BorderData = new int[ROWS, COLUMS];
	private int[,] stage151VolutionData = new int[ROWS, COLUMS];
	private int[,] stage152VolutionData = new int[ROWS, COLUMS];
	private int[,] stage154VolutionData = new int[ROWS, COLUMS];
	private int[,] stage155VolutionData = new int[ROWS, COLUMS];
	private int[,] stage163VolutionData = new int[ROWS, COLUMS];
	private int[,] stage165BorderData = new int[ROWS, COLUMS];
	private int[,] stage171VolutionData = new int[ROWS, COLUMS];
	private int[,] stage172BorderData = new int[ROWS, COLUMS];
	private int[,] stage172ColorMuskData = new int[ROWS, COLUMS];
	private int[,] stage174VolutionData = new int[ROWS, COLUMS];
	private int[,] stage177ColorMuskData = new int[ROWS, COLUMS];
	private int[,] stage178VolutionData = new int[ROWS, COLUMS];
	private int[,] stage178ColorMuskData = new int[ROWS, COLUMS];
	private int[,] stage179VolutionData = new int[ROWS, COLUMS];
	private int[,] stage180ColorMuskData = new int[ROWS, COLUMS];
	private int[,] stage187BorderData = new int[ROWS, COLUMS];
	private int[,] stage190VolutionData = new int[ROWS, COLUMS];
	private int[,] stage192BorderData = new int[ROWS, COLUMS];
	private int[,] stage199BorderData = new int[ROWS, COLUMS];
	/// <summary>
	/// Arrow grids start at stage 201 and sand grids at stage 211; no earlier stage has a grid of
	/// its own for either layer.
	/// </summary>
	private int[,] stage201ArrowData = new int[ROWS, COLUMS];
	private int[,] stage202ArrowData = new int[ROWS, COLUMS];
	private int[,] stage205BorderData = new int[ROWS, COLUMS];
	private int[,] stage206VolutionData = new int[ROWS, COLUMS];
	private int[,] stage207VolutionData = new int[ROWS, COLUMS];
	private int[,] stage209ArrowData = new int[ROWS, COLUMS];
	private int[,] stage211SandData = new int[ROWS, COLUMS];
	private int[,] stage211VolutionData = new int[ROWS, COLUMS];
	private int[,] stage212SandData = new int[ROWS, COLUMS];
	private int[,] stage212BorderData = new int[ROWS, COLUMS];
	private int[,] stage212VolutionData = new int[ROWS, COLUMS];
	private int[,] stage213SandData = new int[ROWS, COLUMS];
	private int[,] stage215SandData = new int[ROWS, COLUMS];
	private int[,] stage216VolutionData = new int[ROWS, COLUMS];
	private int[,] stage217SandData = new int[ROWS, COLUMS];
	private int[,] stage219SandData = new int[ROWS, COLUMS];
	private int[,] stage220ArrowData = new int[ROWS, COLUMS];
	private int[,] stage220VolutionData = new int[ROWS, COLUMS];
	private int[,] stage221SandData = new int[ROWS, COLUMS];
	private int[,] stage223SandData = new int[ROWS, COLUMS];
	private int[,] stage229SandData = new int[ROWS, COLUMS];
	private int[,] stage229BorderData = new int[ROWS, COLUMS];
	private int[,] stage230VolutionData = new int[ROWS, COLUMS];
	private int[,] stage230SandData = new int[ROWS, COLUMS];
	private int[,] stage231SandData = new int[ROWS, COLUMS];
	private int[,] stage232VolutionData = new int[ROWS, COLUMS];
	private int[,] stage232BorderData = new int[ROWS, COLUMS];
	private int[,] stage235SandData = new int[ROWS, COLUMS];
	private int[,] stage236ArrowData = new int[ROWS, COLUMS];
	private int[,] stage237VolutionData = new int[ROWS, COLUMS];
	private int[,] stage237ArrowData = new int[ROWS, COLUMS];
	private int[,] stage238ArrowData = new int[ROWS, COLUMS];
	private int[,] stage239SandData = new int[ROWS, COLUMS];
	private int[,] stage242ArrowData = new int[ROWS, COLUMS];
	private int[,] stage242BorderData = new int[ROWS, COLUMS];
	private int[,] stage244VolutionData = new int[ROWS, COLUMS];
	private int[,] stage244SandData = new int[ROWS, COLUMS];
	private int[,] stage245VolutionData = new int[ROWS, COLUMS];
	private int[,] stage246ArrowData = new int[ROWS, COLUMS];
	private int[,] stage249VolutionData = new int[ROWS, COLUMS];
	private int[,] stage250SandData = new int[ROWS, COLUMS];
	private int[,] stage253BorderData = new int[ROWS, COLUMS];
	private int[,] stage254SandData = new int[ROWS, COLUMS];
	private int[,] stage255ArrowData = new int[ROWS, COLUMS];
	private int[,] stage256ArrowData = new int[ROWS, COLUMS];
	private int[,] stage259VolutionData = new int[ROWS, COLUMS];
	private int[,] stage262SandData = new int[ROWS, COLUMS];
	private int[,] stage265ArrowData = new int[ROWS, COLUMS];
	private int[,] stage266VolutionData = new int[ROWS, COLUMS];
	private int[,] stage267SandData = new int[ROWS, COLUMS];
	private int[,] stage268VolutionData = new int[ROWS, COLUMS];
	private int[,] stage269VolutionData = new int[ROWS, COLUMS];
	private int[,] stage270BorderData = new int[ROWS, COLUMS];
	private int[,] stage273SandData = new int[ROWS, COLUMS];
	private int[,] stage275VolutionData = new int[ROWS, COLUMS];
	private int[,] stage278SandData = new int[ROWS, COLUMS];
	private int[,] stage281VolutionData = new int[ROWS, COLUMS];
	private int[,] stage282VolutionData = new int[ROWS, COLUMS];
	private int[,] stage283ArrowData = new int[ROWS, COLUMS];
	private int[,] stage284VolutionData = new int[ROWS, COLUMS];
	private int[,] stage286SandData = new int[ROWS, COLUMS];
	private int[,] stage289VolutionData = new int[ROWS, COLUMS];
	private int[,] stage290VolutionData = new int[ROWS, COLUMS];
	private int[,] stage292VolutionData = new int[ROWS, COLUMS];
	private int[,] stage295SandData = new int[ROWS, COLUMS];
	private int[,] stage295VolutionData = new int[ROWS, COLUMS];
	private int[,] stage297VolutionData = new int[ROWS, COLUMS];
	/// <summary>
	/// Mud grids exist only for stages 303, 309 and 318; no other stage has a grid of its own for
	/// the mud layer.
	/// </summary>
	private int[,] stage303MudData = new int[ROWS, COLUMS];
	private int[,] stage309MudData = new int[ROWS, COLUMS];
	private int[,] stage318MudData = new int[ROWS, COLUMS];
	private int[,] stage321VolutionData = new int[ROWS, COLUMS];
	private int[,] stage324ColorMuskData = new int[ROWS, COLUMS];
	private int[,] stage326BorderData = new int[ROWS, COLUMS];
	private int[,] stage329ColorMuskData = new int[ROWS, COLUMS];
	private int[,] stage337VolutionData = new int[ROWS, COLUMS];
	private int[,] stage338BorderData = new int[ROWS, COLUMS];
	private int[,] stage339VolutionData = new int[ROWS, COLUMS];
	private int[,] stage340BorderData = new int[ROWS, COLUMS];
	private int[,] stage341VolutionData = new int[ROWS, COLUMS];
	private int[,] stage342VolutionData = new int[ROWS, COLUMS];
	private int[,] stage343VolutionData = new int[ROWS, COLUMS];
	private int[,] stage346VolutionData = new int[ROWS, COLUMS];
	/// <summary>
	/// This is the highest-numbered per-stage grid; a grid for a later stage goes below it to keep
	/// the rising order.
	/// </summary>
	private int[,] stage347BorderData = new int[ROWS, COLUMS];
}
