using System;

namespace LanmeNo.GeometryAnalyzer.Enums;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
public enum ReferenceEnumerationType {
    
    Qmin,
    
    Qmax,
}
