public partial class StageData {
    /// <summary>
    /// Returns the one shared StageData object. It is built on the first call, and every later call
    /// returns that same object.
    /// </summary>
    public static StageData GetInstance()
	{
		// Creation is lazy: nothing is constructed until the first request reaches this check.
		if(_instance == null)
		{
			_instance = new StageData();
		}
		return _instance;
	}


	/// <summary>
	/// Chooses the layer data for one stage number. It first resets all eight layer fields to their
	/// defaults, then lets the switch replace only the layers that stage has its own data for. It
	/// returns nothing, so callers must read the _data fields after this call. Because every field
	/// is reset first, no override from a previously loaded stage can carry over into the next one.
	/// </summary>
	private void GetStageFrameDataArray(int stage)
	{

		//默认的初始数据
		_dataArrow		= stageDefaultArrowData;
		_dataBorder		= stageDefaultBorderData;
		_dataVolution	= stageDefaultVolutionData;
		_dataColor		= stageDefaultColorMuskData;
        _dataSand       = stageDefaultSandData;
        _dataMud        = stageDefaultMudData;
        // The switch below never assigns the pao or chain layers, so every stage gets these two
        // defaults.
        _dataPao        = stageDefaultPaoData;
        _dataChain      = stageDefaultChainData;
        
		// Any stage number without a case, including zero, negative or very large values, leaves
		// the switch with all eight defaults. Each case only assigns fields and breaks, so no case
		// falls through into another.
		switch(stage)
		{
		// Stage 16 has an empty case. It behaves exactly like an unlisted stage and keeps every
		// default.
		case 16:
			break;
		case 74:
			// Stage 74 replaces only the color layer. The other seven layers keep the defaults set
			// above.
			_dataColor = stage74ColorMuskData;
			break;
		case 76:
			_dataBorder = stage76BorderData;
			break;
		case 77:
			_dataBorder = stage77BorderData;
			break;
		case 78:
			_dataColor = stage78ColorMuskData;
			// Worked example for stage 78: the reset gives all eight layers their defaults, then
			// color and border are replaced here. Arrow, volution, sand, mud, pao and chain stay
			// at their defaults.
			_dataBorder = stage78BorderData;
			break;
		case 80:
			_dataBorder = stage80BorderData;
			break;
		case 93:
			_dataBorder = stage93BorderData;
			break;
		case 109:
			_dataBorder = stage109BorderData;
			break;
		case 112:
			_dataBorder = stage112BorderData;
			break;
		case 115:
			_dataColor = stage115ColorMuskData;
			break;
		case 120:
			_dataBorder = stage120BorderData;
			break;
		case 121:
			// Stage 121 is another empty case, with the same result as an unlisted stage.
			break;
		case 122:
			_dataBorder = stage122BorderData;
			break;
		case 123:
			_dataColor = stage123ColorMuskData;
			break;
		case 130:
			_dataBorder = stage130BorderData;
			break;
		case 151:
			// Stage 151 replaces only the volution layer, and many later stages do the same.
			_dataVolution = stage151VolutionData;
			break;
		case 152:
			_dataVolution = stage152VolutionData;
			break;
		case 154:
			_dataVolution = stage154VolutionData;
			break;
		case 155:
			_dataVolution = stage155VolutionData;
			break;
		case 163:
			_dataVolution = stage163VolutionData;
			break;
		case 165:
			_dataBorder = stage165BorderData;
			break;
		case 171:
			_dataVolution = stage171VolutionData;
			break;
		case 172:
			_dataBorder = stage172BorderData;
			_dataColor = stage172ColorMuskData;
			break;
		case 174:
			_dataVolution = stage174VolutionData;
			break;
		case 177:
			_dataColor = stage177ColorMuskData;
			break;
		case 178:
			_dataVolution = stage178VolutionData;
			_dataColor = stage178ColorMuskData;
			break;
		case 179:
			_dataVolution = stage179VolutionData;
			break;
		case 180:
			_dataColor = stage180ColorMuskData;
			break;
		case 187:
			_dataBorder = stage187BorderData;
			break;
		case 190:
			_dataVolution = stage190VolutionData;
			break;
		case 192:
			_dataBorder = stage192BorderData;
			break;
		case 199:
			_dataBorder = stage199BorderData;
			break;
		case 201:
			// Stage 201 is the first stage that replaces the arrow layer.
			_dataArrow = stage201ArrowData;
			break;
		case 202:
			_dataArrow = stage202ArrowData;
			break;
		case 205:
			_dataBorder = stage205BorderData;
			break;
		case 206:
			_dataVolution = stage206VolutionData;
			break;
		case 207:
			_dataVolution = stage207VolutionData;
			break;
		case 209:
			_dataArrow = stage209ArrowData;
			break;
		case 211:
			// Stage 211 is the first stage that replaces the sand layer, here together with
			// volution.
			_dataSand = stage211SandData;
			_dataVolution = stage211VolutionData;
			break;
		case 212:
			// Stage 212 is the only case that replaces three layers at once: sand, border and
			// volution.
			_dataSand = stage212SandData;
			_dataBorder = stage212BorderData;
			_dataVolution = stage212VolutionData;
			break;
		case 213:
			_dataSand = stage213SandData;
	        break;
		case 215:
			_dataSand = stage215SandData;
			break;
		case 216:
			_dataVolution = stage216VolutionData;
			break;
		case 217:
			_dataSand = stage217SandData;
			break;
		case 219:
			_dataSand = stage219SandData;
			break;
		case 220:
			_dataArrow = stage220ArrowData;
			_dataVolution = stage220VolutionData;
			break;
		case 221:
			_dataSand = stage221SandData;
			break;
		case 223:
			_dataSand = stage223SandData;
			break;
		case 229:
			_dataSand = stage229SandData;
			_dataBorder = stage229BorderData;
			break;
		case 230:
			_dataVolution = stage230VolutionData;
			_dataSand = stage230SandData;
			break;
		case 231:
			_dataSand = stage231SandData;
			break;
		case 232:
			_dataVolution = stage232VolutionData;
			_dataBorder = stage232BorderData;
			break;
		case 235:
			_dataSand = stage235SandData;
			break;
		case 236:
			_dataArrow = stage236ArrowData;
			break;
		case 237:
			_dataVolution = stage237VolutionData;
			// In stage 237 the volution and arrow assignments touch different fields, so their
			// order does not change the result.
			_dataArrow = stage237ArrowData;
			break;
		case 238:
			_dataArrow = stage238ArrowData;
			break;
		case 239:
			_dataSand = stage239SandData;
			break;
		case 242:
			// This case replaces two layers at once: arrow and border. The others keep their
			// defaults.
			_dataArrow = stage242ArrowData;
			_dataBorder = stage242BorderData;
			break;
		case 244:
			_dataVolution = stage244VolutionData;
			_dataSand = stage244SandData;
			break;
		case 245:
			_dataVolution = stage245VolutionData;
			break;
		case 246:
			_dataArrow = stage246ArrowData;
			break;
		case 249:
			_dataVolution = stage249VolutionData;
			break;
		case 250:
			_dataSand = stage250SandData;
			break;
		case 253:
			_dataBorder = stage253BorderData;
			break;
		case 254:
			_dataSand = stage254SandData;
			break;
		case 255:
			_dataArrow = stage255ArrowData;
			break;
		case 256:
			_dataArrow = stage256ArrowData;
			break;
		case 259:
			_dataVolution = stage259VolutionData;
			break;
		case 262:
			_dataSand = stage262SandData;
			break;
		case 265:
			_dataArrow = stage265ArrowData;
			break;
		case 266:
			_dataVolution = stage266VolutionData;
			break;
		case 267:
			_dataSand = stage267SandData;
			break;
		case 268:
			_dataVolution = stage268VolutionData;
			break;
		case 269:
			_dataVolution = stage269VolutionData;
			break;
		case 270:
			_dataBorder = stage270BorderData;
			break;
		case 273:
			_dataSand = stage273SandData;
			break;
		case 275:
			_dataVolution = stage275VolutionData;
			break;
		case 278:
			_dataSand = stage278SandData;
			break;
		case 281:
			_dataVolution = stage281VolutionData;
			break;
		case 282:
			_dataVolution = stage282VolutionData;
			break;
		case 283:
			_dataArrow = stage283ArrowData;
			break;
		case 284:
			_dataVolution = stage284VolutionData;
			break;
		case 286:
			_dataSand = stage286SandData;
			break;
		case 289:
			_dataVolution = stage289VolutionData;
			break;
		case 290:
			_dataVolution = stage290VolutionData;
			break;
		case 292:
			_dataVolution = stage292VolutionData;
			break;
		case 295:
			_dataSand = stage295SandData;
			_dataVolution = stage295VolutionData;
			break;
		case 297:
			_dataVolution = stage297VolutionData;
			break;
		case 299:
			// Stage 299 is an empty case and keeps every default.
			break;
		case 303:
			// Only stages 303, 309 and 318 replace the mud layer; every other stage uses the
			// default mud data.
			_dataMud = stage303MudData;
			break;
		case 309:
			_dataMud = stage309MudData;
			break;
		case 318:
			_dataMud = stage318MudData;
			break;
		case 321:
			_dataVolution = stage321VolutionData;
			break;
		case 324:
			// Stage 324 replaces only the color layer, leaving the other seven at their defaults.
			_dataColor = stage324ColorMuskData;
			break;
		case 326:
			_dataBorder = stage326BorderData;
			break;
		case 329:
			_dataColor = stage329ColorMuskData;
			break;
		case 337:
			_dataVolution = stage337VolutionData;
			break;
		case 338:
			_dataBorder = stage338BorderData;
			break;
		case 339:
			_dataVolution = stage339VolutionData;
			break;
		case 340:
			_dataBorder = stage340BorderData;
			break;
		case 341:
			_dataVolution = stage341VolutionData;
			break;
		case 342:
			_dataVolution = stage342VolutionData;
			break;
		case 343:
			_dataVolution = stage343VolutionData;
			break;
		case 346:
			_dataVolution = stage346VolutionData;
			break;
		case 347:
			// Stage 347 is the highest stage number with a case. Every stage above it keeps all
			// default layers.
			_dataBorder = stage347BorderData;
			break;
		}
	}
}
