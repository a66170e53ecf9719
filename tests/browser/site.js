// Shared by the browser tests: starts Debian's chromium through playwright-core and opens pages
// of the example site that tests/run started (SITE_URL).
const { chromium } = require('playwright-core');

const SITE_URL = process.env.SITE_URL || 'http://127.0.0.1:8080/';

async function launch() {
  return chromium.launch({
    executablePath: '/usr/bin/chromium',
    args: ['--headless', '--no-sandbox', '--disable-gpu', '--no-first-run', '--disable-background-networking',
      '--disable-component-update', '--disable-sync'],
  });
}

// Opens a page of the site and collects the page's script errors.
async function open(browser, path) {
  const page = await browser.newPage({ viewport: { width: 1200, height: 900 } });
  page.errors = [];
  page.on('pageerror', (e) => page.errors.push(e.message));
  await page.goto(new URL(path || '', SITE_URL).href);
  return page;
}

module.exports = { launch, open, SITE_URL };

// Drags the mouse from one point to another in steps, as a user does.
async function drag(page, from, to) {
  await page.mouse.move(from.x, from.y);
  await page.mouse.down();
  await page.mouse.move(to.x, to.y, { steps: 5 });
  await page.mouse.up();
}

// The centre of the scheduler cell in row and column (all columns of all rows, in order).
async function cell(page, row, column) {
  const cells = page.locator('.scheduler_cell');
  const columns = (await cells.count()) / (await page.locator('.scheduler_rowheader').count());
  const box = await cells.nth(row * columns + column).boundingBox();
  return { x: box.x + box.width / 2, y: box.y + box.height / 2 };
}

// Waits until #status starts with the text and returns it.
async function status(page, start) {
  await page.waitForFunction((s) => document.getElementById('status').textContent.startsWith(s), start);
  return page.textContent('#status');
}

module.exports.drag = drag;
module.exports.cell = cell;
module.exports.status = status;
