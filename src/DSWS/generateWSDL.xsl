<?xml version="1.0" encoding="UTF-8"?>
<!-- Makes the WSDL of a data web service from its generator configuration (generatorConfig.xml
     as the web service designer filled it in): SOAP over HTTP, document/literal. Each operation
     takes an element of its name, holding its parameters (p1, p2, ... for the markers of a
     query; the IN and INOUT parameters of a call), and answers with <name>Response: the rows of a
     query (row elements of its result columns), the number of rows an update changed, or the OUT
     and INOUT parameters of a call. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:dsc="urn:landanex:dsws:config" xmlns:wsdl="http://schemas.xmlsoap.org/wsdl/"
    xmlns:soap="http://schemas.xmlsoap.org/wsdl/soap/" xmlns:xsd="http://www.w3.org/2001/XMLSchema"
    exclude-result-prefixes="dsc">
  <xsl:output method="xml" indent="yes" />
  <xsl:variable name="service" select="/dsc:config/@serviceName" />

  <xsl:template match="/dsc:config">
    <wsdl:definitions>
      <!-- The prefix tns of the configuration's target namespace (copied before the attributes,
           which some processors need). -->
      <xsl:copy-of select="namespace::tns" />
      <xsl:attribute name="name"><xsl:value-of select="$service" /></xsl:attribute>
      <xsl:attribute name="targetNamespace"><xsl:value-of select="@targetNamespace" /></xsl:attribute>
      <wsdl:types>
        <xsd:schema targetNamespace="{@targetNamespace}" elementFormDefault="qualified">
          <xsl:apply-templates select="dsc:operations/*" mode="elements" />
        </xsd:schema>
      </wsdl:types>
      <xsl:for-each select="dsc:operations/*">
        <wsdl:message name="{@operationName}Input">
          <wsdl:part name="parameters" element="tns:{@operationName}" />
        </wsdl:message>
        <wsdl:message name="{@operationName}Output">
          <wsdl:part name="parameters" element="tns:{@operationName}Response" />
        </wsdl:message>
      </xsl:for-each>
      <wsdl:portType name="{$service}PortType">
        <xsl:for-each select="dsc:operations/*">
          <wsdl:operation name="{@operationName}">
            <wsdl:input message="tns:{@operationName}Input" />
            <wsdl:output message="tns:{@operationName}Output" />
          </wsdl:operation>
        </xsl:for-each>
      </wsdl:portType>
      <wsdl:binding name="{$service}SOAP" type="tns:{$service}PortType">
        <soap:binding style="document" transport="http://schemas.xmlsoap.org/soap/http" />
        <xsl:for-each select="dsc:operations/*">
          <wsdl:operation name="{@operationName}">
            <soap:operation soapAction="{/dsc:config/@targetNamespace}{@operationName}" />
            <wsdl:input><soap:body use="literal" /></wsdl:input>
            <wsdl:output><soap:body use="literal" /></wsdl:output>
          </wsdl:operation>
        </xsl:for-each>
      </wsdl:binding>
      <wsdl:service name="{$service}">
        <wsdl:port name="{$service}SOAP" binding="tns:{$service}SOAP">
          <soap:address location="{dsc:endpoints/dsc:soapEndpointURL}" />
        </wsdl:port>
      </wsdl:service>
    </wsdl:definitions>
  </xsl:template>

  <!-- The request and response elements of a query. -->
  <xsl:template match="dsc:query" mode="elements">
    <xsd:element name="{@operationName}">
      <xsd:complexType>
        <xsd:sequence>
          <xsl:for-each select="dsc:parameterList/dsc:parameter">
            <xsl:call-template name="element">
              <xsl:with-param name="name" select="concat('p', @position)" />
            </xsl:call-template>
          </xsl:for-each>
        </xsd:sequence>
      </xsd:complexType>
    </xsd:element>
    <xsd:element name="{@operationName}Response">
      <xsd:complexType>
        <xsd:sequence>
          <xsl:choose>
            <xsl:when test="dsc:resultSetMetadata/dsc:column">
              <xsd:element name="row" minOccurs="0" maxOccurs="unbounded">
                <xsd:complexType>
                  <xsd:sequence>
                    <xsl:for-each select="dsc:resultSetMetadata/dsc:column">
                      <xsl:call-template name="element">
                        <xsl:with-param name="name" select="@name" />
                      </xsl:call-template>
                    </xsl:for-each>
                  </xsd:sequence>
                </xsd:complexType>
              </xsd:element>
            </xsl:when>
            <xsl:otherwise>
              <xsd:element name="updateCount" type="xsd:int" />
            </xsl:otherwise>
          </xsl:choose>
        </xsd:sequence>
      </xsd:complexType>
    </xsd:element>
  </xsl:template>

  <!-- The request and response elements of a call. -->
  <xsl:template match="dsc:call" mode="elements">
    <xsd:element name="{@operationName}">
      <xsd:complexType>
        <xsd:sequence>
          <xsl:for-each select="dsc:parameterList/dsc:parameter[@mode = 'in' or @mode = 'inout']">
            <xsl:call-template name="element">
              <xsl:with-param name="name" select="@name" />
            </xsl:call-template>
          </xsl:for-each>
        </xsd:sequence>
      </xsd:complexType>
    </xsd:element>
    <xsd:element name="{@operationName}Response">
      <xsd:complexType>
        <xsd:sequence>
          <xsl:for-each select="dsc:parameterList/dsc:parameter[@mode = 'out' or @mode = 'inout']">
            <xsl:call-template name="element">
              <xsl:with-param name="name" select="@name" />
            </xsl:call-template>
          </xsl:for-each>
        </xsd:sequence>
      </xsd:complexType>
    </xsd:element>
  </xsl:template>

  <!-- An element of the name given, of the XML Schema type of the parameter's or column's
       typeName, that may be nil where it is nullable. -->
  <xsl:template name="element">
    <xsl:param name="name" />
    <xsl:variable name="type" select="translate(@typeName, 'abcdefghijklmnopqrstuvwxyz', 'ABCDEFGHIJKLMNOPQRSTUVWXYZ')" />
    <xsd:element name="{$name}" nillable="{@isNullable}">
      <xsl:attribute name="type">
        <xsl:choose>
          <xsl:when test="$type = 'INTEGER'">xsd:int</xsl:when>
          <xsl:when test="$type = 'SMALLINT'">xsd:short</xsl:when>
          <xsl:when test="$type = 'BIGINT'">xsd:long</xsl:when>
          <xsl:when test="$type = 'DECIMAL' or $type = 'NUMERIC' or $type = 'DECIMALFLOAT'">xsd:decimal</xsl:when>
          <xsl:when test="$type = 'REAL'">xsd:float</xsl:when>
          <xsl:when test="$type = 'DOUBLE' or $type = 'FLOAT'">xsd:double</xsl:when>
          <xsl:when test="$type = 'DATE'">xsd:date</xsl:when>
          <xsl:when test="$type = 'TIME'">xsd:time</xsl:when>
          <xsl:when test="$type = 'TIMESTAMP'">xsd:dateTime</xsl:when>
          <xsl:when test="$type = 'BLOB' or $type = 'BINARY' or $type = 'VARBINARY' or $type = 'LONGVARBINARY'">xsd:base64Binary</xsl:when>
          <xsl:when test="$type = 'XML'">xsd:anyType</xsl:when>
          <xsl:otherwise>xsd:string</xsl:otherwise>
        </xsl:choose>
      </xsl:attribute>
    </xsd:element>
  </xsl:template>
</xsl:stylesheet>
