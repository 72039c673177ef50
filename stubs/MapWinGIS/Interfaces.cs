// Stand-in for the MapWinGIS engine (an ActiveX control no registry serves): the COM interfaces
// the code implements (callbacks, table, control events). It draws nothing.
namespace MapWinGIS
{
    public interface ICallback
    {
        void Progress(string KeyOfSender, int Percent, string Message);
        void Error(string KeyOfSender, string ErrorMsg);
    }

    public interface IStopExecution
    {
        bool StopFunction();
    }

    public interface ITable
    {
        bool Open(string dbfFilename, ICallback cBack = null);
        bool CreateNew(string dbfFilename);
        bool SaveAs(string dbfFilename, ICallback cBack = null);
        bool Close();
        bool EditClear();
        bool EditInsertField(Field field, ref int fieldIndex, ICallback cBack = null);
        bool EditReplaceField(int fieldIndex, Field newField, ICallback cBack = null);
        bool EditDeleteField(int fieldIndex, ICallback cBack = null);
        bool EditInsertRow(ref int rowIndex);
        bool EditCellValue(int fieldIndex, int rowIndex, object newVal);
        bool StartEditingTable(ICallback cBack = null);
        bool StopEditingTable(bool applyChanges = true, ICallback cBack = null);
        bool EditDeleteRow(int rowIndex);
        bool Save(ICallback cBack = null);
        bool ParseExpression(string expression, ref string errorString);
        bool Query(string expression, ref object result, ref string errorString);
        bool TestExpression(string expression, tkValueType returnType, ref string errorString);
        bool Calculate(string expression, int rowIndex, out object result, out string errorString);
        int EditAddField(string name, FieldType type, int precision, int width);
        bool Join(Table table2, string field1, string field2);
        bool Join2(Table table2, string field1, string field2, string filenameToReopen, string joinOptions);
        bool Join3(Table table2, string field1, string field2, string filenameToReopen, string joinOptions, string[] fieldList);
        bool TryJoin(Table table2, string fieldTo, string fieldFrom, out int rowCount, out int joinRowCount);
        bool StopJoin(int joinIndex);
        void StopAllJoins();
        string Serialize();
        void Deserialize(string newVal);
        bool Dump(string dbfFilename, ICallback cBack = null);
        void ClearCache();
        bool get_RowIsModified(int rowIndex);
        string get_JoinOptions(int joinIndex);
        string get_JoinFields(int joinIndex);
        int get_FieldJoinIndex(int fieldIndex);
        bool get_FieldIsJoined(int fieldIndex);
        string get_JoinToField(int joinIndex);
        string get_JoinFromField(int joinIndex);
        string get_JoinFilename(int joinIndex);
        int get_FieldIndexByName(string fieldName);
        double get_StandardDeviation(int fieldIndex);
        double get_MeanValue(int fieldIndex);
        object get_MaxValue(int fieldIndex);
        object get_MinValue(int fieldIndex);
        string get_ErrorMsg(int errorCode);
        object get_CellValue(int fieldIndex, int rowIndex);
        Field get_Field(int fieldIndex);
        int NumRows { get; }
        int NumFields { get; }
        string Filename { get; }
        bool EditingTable { get; }
        int LastErrorCode { get; }
        string CdlgFilter { get; }
        ICallback GlobalCallback { get; set; }
        string Key { get; set; }
        bool IsJoined { get; }
        int JoinCount { get; }

        // The COM indexed properties, in the form C# callers use on an ITable.
        ComIndexer<int, int, object> CellValue => new ComIndexer<int, int, object>(get_CellValue, (f, r, v) => EditCellValue(f, r, v));
        ComIndexer<int, Field> Field => new ComIndexer<int, Field>(get_Field);
        ComIndexer<string, int> FieldIndexByName => new ComIndexer<string, int>(get_FieldIndexByName);
    }

    /// <summary>The control's event sink; the AxMapWinGIS multicaster implements it.</summary>
    public interface _DMapEvents
    {
        void DblClick();
        void MouseDown(short button, short shift, int x, int y);
        void MouseUp(short button, short shift, int x, int y);
        void MouseMove(short button, short shift, int x, int y);
        void FileDropped(string filename);
        void SelectBoxFinal(int left, int right, int bottom, int top);
        void SelectBoxDrag(int left, int right, int bottom, int top);
        void ExtentsChanged();
        void MapState(int layerHandle);
        void OnDrawBackBuffer(int backBuffer);
        void ShapeHighlighted(int layerHandle, int shapeIndex);
        void BeforeDrawing(int hDC, int xMin, int xMax, int yMin, int yMax, ref tkMwBoolean handled);
        void AfterDrawing(int hDC, int xMin, int xMax, int yMin, int yMax, ref tkMwBoolean handled);
        void TilesLoaded(bool snapShot, string key, bool fromCache);
        void MeasuringChanged(tkMeasuringAction action);
        void BeforeShapeEdit(int layerHandle, int shapeIndex, ref tkMwBoolean cancel);
        void ValidateShape(int layerHandle, Shape shape, ref tkMwBoolean cancel);
        void AfterShapeEdit(tkUndoOperation operation, int layerHandle, int shapeIndex);
        void ChooseLayer(double xProj, double yProj, ref int layerHandle);
        void ShapeValidationFailed(string errorMessage);
        void BeforeDeleteShape(tkDeleteTarget target, ref tkMwBoolean cancel);
        void ProjectionChanged();
        void UndoListChanged();
        void SelectionChanged(int layerHandle);
        void ShapeIdentified(int layerHandle, int shapeIndex, double pointX, double pointY);
        void LayerProjectionIsEmpty(int layerHandle, ref tkMwBoolean cancelAdding);
        void ProjectionMismatch(int layerHandle, ref tkMwBoolean cancelAdding, ref tkMwBoolean reproject);
        void LayerReprojected(int layerHandle, bool success);
        void LayerAdded(int layerHandle);
        void LayerRemoved(int layerHandle, bool fromRemoveAllLayers);
        void BackgroundLoadingStarted(int taskId, int layerHandle);
        void BackgroundLoadingFinished(int taskId, int layerHandle, int numFeatures, int numLoaded);
        void GridOpened(int layerHandle, string gridFilename, int bandIndex, bool isUsingProxy);
        void OnDrawBackBuffer2(int height, int width, int stride, int pixelFormat, int scan0);
        void BeforeLayers(int hDC, int xMin, int xMax, int yMin, int yMax, ref tkMwBoolean handled);
        void AfterLayers(int hDC, int xMin, int xMax, int yMin, int yMax, ref tkMwBoolean handled);
        void LayerReprojectedIncomplete(int layerHandle, int numReprojected, int numShapes);
        void BeforeVertexDigitized(ref double pointX, ref double pointY, int selectedVertex);
        void SnapPointRequested(double pointX, double pointY, ref double snappedX, ref double snappedY, ref tkMwBoolean isFound, ref tkMwBoolean isFinal);
        void SnapPointFound(double pointX, double pointY, ref double snappedX, ref double snappedY);
        void VertexAdded(double pointX, double pointY);
    }
}
