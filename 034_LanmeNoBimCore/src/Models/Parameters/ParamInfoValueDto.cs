/*
 * A stored parameter value: the Uid of the parameter (joined alternatives included) and the value
 * in the field that matches the parameter's value type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.BimCore.Models.Parameters
{
    public class ParamInfoValueDto
    {
        public string Uid { get; set; }
        public int AsInt { get; set; }
        public double AsDouble { get; set; }
        public string AsString { get; set; }

        public List<string> GetAllUniqueIdentifiers() =>
            Uid?.Split(new[] { AlternativeParamInfoHelper.UidDivider }, StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>();
    }
}
