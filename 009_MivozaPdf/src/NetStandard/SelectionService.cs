namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Kind of a token read by the PDF lexer.
    /// </summary>
    internal enum SelectionService
    {
        firstWindow,
        idInitialized,
        sessionHeader,
        nameCollection,
        propStoreHeader,
        firstVersion,
        pathCollection,
        activeOutput,
        syncObjectID,
        filterAvailable,
        addressCollection,
        variableMap,
        messageHandle,
        propStoreSet,
        windowDisposed,
        activeWrapper,
        currentManager,
        previousId,
        rootCancel,
        childVariable,
        firstUrl,
        currentQuery,
        containerInstance,
        managerDisposed,
    }
}
