/*
 * Sort CncConnectionType values into named groups with plain equality tests, building broader
 * checks by or-ing narrower ones. Each method returns true only for the values it lists or for
 * values accepted by the checks it calls. The groups overlap, so one value can pass several
 * checks; SM_SML, for example, is both a stud-with-stud and a middle-to-middle connection. Across
 * the paired checks, the OpenSide tests return the values ending in L and the ClosedSide tests the
 * values ending in N.
 */
namespace LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.Connections
{
    public static class CncConnectionTypeExtensions
    {
        /// <summary>
        /// IsStudStartPoint and IsStudEndPoint share no value: the first accepts only SBE_ values
        /// and the second only STE_ values.
        /// </summary>
        public static bool IsStudStartPoint(this CncConnectionType cncConType)
        {
            return cncConType == CncConnectionType.SBE_PEL ||
                cncConType == CncConnectionType.SBE_PEN ||
                cncConType == CncConnectionType.SBE_PML ||
                cncConType == CncConnectionType.SBE_PMN;
        }
        public static bool IsStudEndPoint(this CncConnectionType cncConType)
        {
            return cncConType == CncConnectionType.STE_PEL ||
                cncConType == CncConnectionType.STE_PEN ||
                cncConType == CncConnectionType.STE_PML ||
                cncConType == CncConnectionType.STE_PMN;
        }
        /// <summary>
        /// Accepts SBE_PEL, STE_PEL, SBE_PEN and STE_PEN, the four values listed by the two
        /// end-to-plate-end checks.
        /// </summary>
        public static bool IsPlateOneOfEndPoints(this CncConnectionType cncConType)
        {
            return cncConType.IsStudEndPointToPlateEndPointOnOpenSide()
                || cncConType.IsStudEndPointToPlateEndPointOnClosedSide();
        }
        public static bool IsPlateStartPoint(this CncConnectionType cncConType)
        {
            return cncConType == CncConnectionType.SM_PSEL ||
                cncConType == CncConnectionType.SM_PSEN;
        }
        public static bool IsPlateEndPoint(this CncConnectionType cncConType)
        {
            return cncConType == CncConnectionType.SM_PEEL ||
                cncConType == CncConnectionType.SM_PEEN;
        }
        /// <summary>
        /// Both values also pass IsStudWithStudConnection.
        /// </summary>
        public static bool IsStudWithStudStartPoint(this CncConnectionType cncConType)
        {
            return cncConType == CncConnectionType.SM_SSEL ||
                cncConType == CncConnectionType.SM_SSEN;
        }
        public static bool IsStudWithStudEndPoint(this CncConnectionType cncConType)
        {
            return cncConType == CncConnectionType.SM_SEEL ||
                cncConType == CncConnectionType.SM_SEEN;
        }
        /// <summary>
        /// Accepts seven values: the four of IsPlateOneOfEndPoints, EEPP, EESS and PE_PE.
        /// </summary>
        public static bool IsEndToEndConnection(this CncConnectionType connection)
        {
            return connection.IsStudEndPointToPlateEndPointOnOpenSide() ||
                connection.IsStudEndPointToPlateEndPointOnClosedSide() ||
                connection.IsEndToEndOnSameLineConnection() ||
                connection == CncConnectionType.PE_PE;
        }
        /// <summary>
        /// Accepts SM_SEEL, SM_SSEL, SM_SSEN, SM_SEEN, SM_SML and SM_SMN.
        /// </summary>
        public static bool IsStudWithStudConnection(this CncConnectionType connection)
        {
            return connection.IsStudMiddleOpenSideToStudEndPoint() ||
                connection.IsStudMiddleClosedSideToStudEndPoint() ||
                connection == CncConnectionType.SM_SML ||
                connection == CncConnectionType.SM_SMN;
        }
        /// <summary>
        /// EEPP and EESS belong to no group other than this one and IsEndToEndConnection.
        /// </summary>
        public static bool IsEndToEndOnSameLineConnection(this CncConnectionType connection)
        {
            return connection == CncConnectionType.EEPP ||
                connection == CncConnectionType.EESS;
        }
        /// <summary>
        /// Accepts twelve values: SBE_PML, STE_PML, SBE_PMN and STE_PMN, plus the eight of
        /// IsPlateEndToMiddleConnection.
        /// </summary>
        public static bool IsEndPointToMiddleConnection(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType.IsStudEndPointToPlateMiddleOnOpenSide()
                || cncConnectionType.IsStudEndPointToPlateMiddleOnClosedSide()
                || cncConnectionType.IsPlateEndToMiddleConnection();
        }
        /// <summary>
        /// Besides SM_PSEL, SM_PEEL, SM_PSEN and SM_PEEN, this also accepts SM_SEEL, SM_SSEL,
        /// SM_SSEN and SM_SEEN from the stud-end checks, so those four pass here too.
        /// </summary>
        public static bool IsPlateEndToMiddleConnection(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType.IsStudMiddleAnySideToPlateEndPoint()
                || cncConnectionType.IsStudMiddleOpenSideToStudEndPoint()
                || cncConnectionType.IsStudMiddleClosedSideToStudEndPoint();
        }
        /// <summary>
        /// SM_SML and SM_SMN also pass IsStudWithStudConnection.
        /// </summary>
        public static bool IsMiddleToMiddleConnection(this CncConnectionType connection)
        {
            return connection == CncConnectionType.SM_PML ||
                connection == CncConnectionType.SM_PMN ||
                connection == CncConnectionType.SM_SML ||
                connection == CncConnectionType.SM_SMN;
        }
        /// <summary>
        /// Union of IsPlateEndToMiddleConnection and IsPlateOneOfEndPoints, twelve values in all,
        /// including the four SM_S values noted above.
        /// </summary>
        public static bool IsPlateEndPointParticipatingInConnection(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType.IsPlateEndToMiddleConnection()
                || cncConnectionType.IsPlateOneOfEndPoints();
        }
        /// <summary>
        /// Accepts SBE_PEL, STE_PEL, SBE_PML and STE_PML.
        /// </summary>
        public static bool IsStudEndPointToAnyPointOnPlateOnOpenSide(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType.IsStudEndPointToPlateEndPointOnOpenSide()
                || cncConnectionType.IsStudEndPointToPlateMiddleOnOpenSide();
        }
        public static bool IsStudEndPointToPlateEndPointOnOpenSide(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType == CncConnectionType.SBE_PEL ||
                cncConnectionType == CncConnectionType.STE_PEL;
        }
        public static bool IsStudEndPointToPlateMiddleOnOpenSide(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType == CncConnectionType.SBE_PML ||
                cncConnectionType == CncConnectionType.STE_PML;
        }
        public static bool IsStudEndPointToPlateMiddleOnClosedSide(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType == CncConnectionType.SBE_PMN ||
                cncConnectionType == CncConnectionType.STE_PMN;
        }
        public static bool IsStudEndPointToPlateEndPointOnClosedSide(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType == CncConnectionType.SBE_PEN ||
                cncConnectionType == CncConnectionType.STE_PEN;
        }
        public static bool IsStudMiddleOpenSideToStudEndPoint(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType == CncConnectionType.SM_SEEL ||
                cncConnectionType == CncConnectionType.SM_SSEL;
        }
        /// <summary>
        /// Accepts SM_PSEL, SM_PEEL, SM_PSEN and SM_PEEN, exactly the values that IsPlateStartPoint
        /// and IsPlateEndPoint accept together.
        /// </summary>
        public static bool IsStudMiddleAnySideToPlateEndPoint(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType.IsStudMiddleOpenSideToPlateEndPoint()
                || cncConnectionType.IsStudMiddleClosedSideToPlateEndPoint();
        }
        public static bool IsStudMiddleOpenSideToPlateEndPoint(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType == CncConnectionType.SM_PSEL ||
                cncConnectionType == CncConnectionType.SM_PEEL;
        }
        public static bool IsStudMiddleClosedSideToPlateEndPoint(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType == CncConnectionType.SM_PSEN ||
                cncConnectionType == CncConnectionType.SM_PEEN;
        }
        public static bool IsStudMiddleClosedSideToStudEndPoint(this CncConnectionType cncConnectionType)
        {
            return cncConnectionType == CncConnectionType.SM_SSEN ||
                cncConnectionType == CncConnectionType.SM_SEEN;
        }
    }
}
