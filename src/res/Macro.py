# Excel2UML import macro for Modelio (Jython). ExcelToEcore copies it into the import project
# and puts the path of the XMI it wrote in place of the example path below, and the class
# positions it laid out in place of the stacking block further down.
#
# By hand: in the opened project, select the package that is to hold the model, then run this
# file from the script view (or Configuration > Macros).
from java.io import File
from org.modelio.api.modelio import Modelio
from org.modelio.api.modelio.exchange import XmiImportConfiguration
from org.modelio.metamodel.uml.statik import Class
from org.modelio.metamodel.uml.statik import Package

xmi_path = r"C:\GP\_MUL\FenroNix\Code\ExcelToEcore\TestData\Workflow_Markmale.xlsx_PP.xmi"

def collect_classes(owner):
     found = []
     for element in owner.getOwnedElement():
          if isinstance(element, Class):
               found.append(element)
          elif isinstance(element, Package):
               found.extend(collect_classes(element))
     return found

owner = selectedElements.get(0)
Modelio.getInstance().getExchangeService().importXmiFile(XmiImportConfiguration(File(xmi_path), owner), None)

transaction = modelingSession.createTransaction("Excel2UML class diagram")
diagram = modelingSession.getModel().createClassDiagram("Excel2UML", owner, None)
tree = collect_classes(owner)
cdH = Modelio.getInstance().getDiagramService().getDiagramHandle(diagram)

counter = 0
for te in tree:
     counter = counter + 1
     ge = cdH.unmask(te, 100, (counter - 1)*300)
     ge[0].setSize(300,150)

cdH.save()
cdH.close()
transaction.commit()
transaction.close()
